# Replacement for the two servers that the app talks to and that can't be had here, on 127.0.0.1:
# the paywall file server (GET /paywalls/<id>.json from stubs/paywalls/, PayWallUtils) and the
# support ticket server (the POSTed helpdesk request, SupportService), which appends each ticket it
# gets to the tickets file, one JSON per line. Python 3 standard library only.
#
#   python3 stubs/servers.py [--paywall-port N] [--support-port M] [--tickets FILE]
#
# Port 0 (the default) takes a free port. When both listen it prints one line:
#   paywall http://127.0.0.1:N support http://127.0.0.1:M/ tickets FILE
import argparse
import json
import os
import threading
from http.server import BaseHTTPRequestHandler, ThreadingHTTPServer

PAYWALLS = os.path.join(os.path.dirname(os.path.abspath(__file__)), "paywalls")


class PaywallHandler(BaseHTTPRequestHandler):
    def do_GET(self):
        name = self.path[len("/paywalls/"):]
        path = os.path.join(PAYWALLS, name)
        if not self.path.startswith("/paywalls/") or "/" in name or not name.endswith(".json") or not os.path.isfile(path):
            self.send_error(404)
            return
        with open(path, "rb") as f:
            body = f.read()
        self.send_response(200)
        self.send_header("Content-Type", "application/json")
        self.send_header("Content-Length", str(len(body)))
        self.end_headers()
        self.wfile.write(body)


class SupportHandler(BaseHTTPRequestHandler):
    tickets = None
    lock = threading.Lock()

    def do_POST(self):
        try:
            request = json.loads(self.rfile.read(int(self.headers.get("Content-Length", 0))))
        except ValueError:
            request = None
        if not isinstance(request, dict) or request.get("Action") != "helpdesk/edit":
            self.send_error(400)
            return
        with self.lock, open(self.tickets, "a", encoding="utf-8") as f:
            f.write(json.dumps(request) + "\n")
        body = b'{"success": true}'
        self.send_response(200)
        self.send_header("Content-Type", "application/json")
        self.send_header("Content-Length", str(len(body)))
        self.end_headers()
        self.wfile.write(body)


def main():
    parser = argparse.ArgumentParser(description="Paywall file server and support ticket server on 127.0.0.1.")
    parser.add_argument("--paywall-port", type=int, default=0)
    parser.add_argument("--support-port", type=int, default=0)
    parser.add_argument("--tickets", default="tickets.jsonl", help="file that receives each ticket, one JSON per line")
    args = parser.parse_args()
    SupportHandler.tickets = os.path.abspath(args.tickets)
    paywall = ThreadingHTTPServer(("127.0.0.1", args.paywall_port), PaywallHandler)
    support = ThreadingHTTPServer(("127.0.0.1", args.support_port), SupportHandler)
    threading.Thread(target=paywall.serve_forever, daemon=True).start()
    print("paywall http://127.0.0.1:%d support http://127.0.0.1:%d/ tickets %s"
          % (paywall.server_port, support.server_port, SupportHandler.tickets), flush=True)
    support.serve_forever()


if __name__ == "__main__":
    main()
