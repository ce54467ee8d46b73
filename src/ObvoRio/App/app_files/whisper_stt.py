# Loads the Whisper model named by the first argument (Whisper downloads it on first load).
# Given a WAV file as the second argument, prints its Turkish transcription as UTF-8.
import sys

import whisper

model = whisper.load_model(sys.argv[1])
if len(sys.argv) > 2:
    result = model.transcribe(sys.argv[2], language="tr", fp16=False)
    sys.stdout.buffer.write(result["text"].strip().encode("utf-8"))
