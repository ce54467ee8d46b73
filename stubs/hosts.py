#!/usr/bin/env python3
"""Stand-in for the outside hosts that the program names: e-okul.meb.gov.tr (the portal's comment
page), obvorio.com (the update server), auth.obvorio.com (the sign-in server) and github.com (the
ffmpeg download). One HTTPS server on 127.0.0.1:443; stubs/start maps the names here.
The zips hold placeholders, not programs. Usage: hosts.py CERT KEY VERSION PORTAL_PAGE
"""
import io
import json
import ssl
import sys
import uuid
import zipfile
from http.server import BaseHTTPRequestHandler, ThreadingHTTPServer
from urllib.parse import parse_qs, urlencode, urlparse

CERT, KEY, VERSION, PORTAL_PAGE = sys.argv[1:5]
FFMPEG_ZIP = "/BtbN/FFmpeg-Builds/releases/download/latest/ffmpeg-master-latest-win64-gpl.zip"


def zipped(name, text):
    data = io.BytesIO()
    with zipfile.ZipFile(data, "w") as z:
        z.writestr(name, text)
    return data.getvalue()


class Hosts(BaseHTTPRequestHandler):
    def do_GET(self):
        url = urlparse(self.path)
        query = {k: v[0] for k, v in parse_qs(url.query).items()}
        if url.path in ("/", "/giris.aspx"):
            with open(PORTAL_PAGE, "rb") as f:
                self.answer(f.read(), "text/html; charset=utf-8")
        elif url.path == "/stable_app/last_version.json":
            self.answer(VERSION.encode(), "application/json")
        elif url.path == "/stable_app/ObvoRio.App.zip":
            self.answer(zipped("ObvoRio.App/setup.exe", "Placeholder of the update server stand-in, not a setup program."), "application/zip")
        elif url.path == FFMPEG_ZIP:
            self.answer(zipped("ffmpeg-master-latest-win64-gpl/bin/ffmpeg.exe", "Placeholder of the github.com stand-in, not ffmpeg."), "application/zip")
        elif url.path == "/connect/authorize":
            self.redirect(query["redirect_uri"] + "?" + urlencode({"code": uuid.uuid4().hex, "state": query.get("state", "")}))
        elif url.path == "/connect/logout":
            self.redirect(query["post_logout_redirect_uri"])
        else:
            self.send_error(404)

    def do_POST(self):
        self.rfile.read(int(self.headers.get("Content-Length", 0)))
        if urlparse(self.path).path == "/connect/token":
            token = {"access_token": uuid.uuid4().hex, "token_type": "Bearer", "expires_in": 3600}
            self.answer(json.dumps(token).encode(), "application/json")
        else:
            self.send_error(404)

    def answer(self, payload, content_type):
        self.send_response(200)
        self.send_header("Content-Type", content_type)
        self.send_header("Content-Length", str(len(payload)))
        self.end_headers()
        self.wfile.write(payload)

    def redirect(self, location):
        self.send_response(302)
        self.send_header("Location", location)
        self.send_header("Content-Length", "0")
        self.end_headers()


server = ThreadingHTTPServer(("127.0.0.1", 443), Hosts)
context = ssl.SSLContext(ssl.PROTOCOL_TLS_SERVER)
context.load_cert_chain(CERT, KEY)
server.socket = context.wrap_socket(server.socket, server_side=True)
server.serve_forever()
