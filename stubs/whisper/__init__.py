"""Stand-in for the openai-whisper package, which cannot be installed here.

load_model(name) gives a model whose transcribe(path, ...) returns {"text": ...}, as Whisper's does.
The audio is turned to 16 kHz mono with sox and recognised by Debian's pocketsphinx with its
English model, so the text is real recognition, whatever language is asked for.
"""
import os
import subprocess
import tempfile


class Model:
    def __init__(self, name):
        self.name = name

    def transcribe(self, audio, **options):
        with tempfile.TemporaryDirectory() as folder:
            wav = os.path.join(folder, "16k.wav")
            subprocess.run(["sox", audio, "-r", "16000", "-c", "1", "-b", "16", wav], check=True)
            heard = subprocess.run(["pocketsphinx_continuous", "-infile", wav, "-logfn", "/dev/null"],
                                   check=True, capture_output=True, text=True).stdout
        return {"text": " ".join(heard.split())}


def load_model(name, **options):
    return Model(name)
