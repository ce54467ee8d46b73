#!/usr/bin/env python3
"""Stand-in for the product's API at appsettings.json's ApiConfig:BaseUrl.

EventLogs/CreateLog and Licenses/Counter are recorded, one JSON line per call with the
Authorization and mbsn headers, in the file given as the second argument. The licence counter
always refuses. Usage: api.py PORT RECORD_FILE
"""
import json
import sys
from http.server import BaseHTTPRequestHandler, ThreadingHTTPServer


class Api(BaseHTTPRequestHandler):
    def do_POST(self):
        body = self.rfile.read(int(self.headers.get("Content-Length", 0))).decode("utf-8", "replace")
        record = {"path": self.path, "authorization": self.headers.get("Authorization"),
                  "mbsn": self.headers.get("mbsn"), "body": body}
        with open(sys.argv[2], "a", encoding="utf-8") as f:
            f.write(json.dumps(record, ensure_ascii=False) + "\n")
        if self.path.endswith("/EventLogs/CreateLog"):
            self.answer(200, {})
        elif self.path.endswith("/Licenses/Counter"):
            self.answer(403, {"message": "Lisans bulunamadı.", "remainingCount": 0})
        else:
            self.answer(404, {})

    def answer(self, status, data):
        payload = json.dumps(data).encode()
        self.send_response(status)
        self.send_header("Content-Type", "application/json")
        self.send_header("Content-Length", str(len(payload)))
        self.end_headers()
        self.wfile.write(payload)


ThreadingHTTPServer(("127.0.0.1", int(sys.argv[1])), Api).serve_forever()
