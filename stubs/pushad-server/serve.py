#!/usr/bin/env python3
# Stand-in for the PushAd ad server (a game's server): zips each game folder here to <name>.zip, its files
# at the zip's root, and serves them with config.json as static files on 127.0.0.1.
# usage: python3 stubs/pushad-server/serve.py [PORT]   (default 8765)
import functools
import http.server
import os
import shutil
import sys
import tempfile
import zipfile

here = os.path.dirname(os.path.abspath(__file__))
port = int(sys.argv[1]) if len(sys.argv) > 1 else 8765
site = tempfile.mkdtemp(prefix="pushad-server-")
shutil.copy(os.path.join(here, "config.json"), site)
for name in sorted(os.listdir(here)):
    folder = os.path.join(here, name)
    if os.path.isdir(folder):
        with zipfile.ZipFile(os.path.join(site, name + ".zip"), "w", zipfile.ZIP_DEFLATED) as archive:
            for file in sorted(os.listdir(folder)):
                archive.write(os.path.join(folder, file), file)
handler = functools.partial(http.server.SimpleHTTPRequestHandler, directory=site)
print("serving %s on http://127.0.0.1:%d/" % (site, port), flush=True)
http.server.ThreadingHTTPServer(("127.0.0.1", port), handler).serve_forever()
