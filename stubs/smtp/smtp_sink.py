#!/usr/bin/env python3
# Stand-in for the shop's mail server: an SMTP sink on 127.0.0.1 that takes every message
# (any login is accepted) and stores it as a file in the given folder. Sends nothing on.
# smtp_sink.py <port> <folder>
import os, socketserver, sys, time

port, folder = int(sys.argv[1]), sys.argv[2]
os.makedirs(folder, exist_ok=True)

class Session(socketserver.StreamRequestHandler):
    def reply(self, line):
        self.wfile.write((line + "\r\n").encode())

    def handle(self):
        self.reply("220 127.0.0.1 sink")
        sender, recipients = "", []
        while True:
            line = self.rfile.readline().decode("latin-1").rstrip("\r\n")
            if not line:
                return
            verb = line.split(" ")[0].upper()
            if verb == "EHLO":
                self.reply("250-127.0.0.1")
                self.reply("250 AUTH LOGIN PLAIN")
            elif verb == "AUTH":
                # AUTH LOGIN asks for the user and the password; AUTH PLAIN may carry both
                for _ in range(2 if line.upper().startswith("AUTH LOGIN") else (0 if len(line.split()) > 2 else 1)):
                    self.reply("334 ")
                    self.rfile.readline()
                self.reply("235 accepted")
            elif verb == "MAIL":
                sender, recipients = line[10:].strip(), []
                self.reply("250 ok")
            elif verb == "RCPT":
                recipients.append(line[8:].strip())
                self.reply("250 ok")
            elif verb == "DATA":
                self.reply("354 end with .")
                data = b""
                while True:
                    chunk = self.rfile.readline()
                    if chunk in (b".\r\n", b".\n", b""):
                        break
                    data += chunk[1:] if chunk.startswith(b"..") else chunk
                name = os.path.join(folder, "%.6f.eml" % time.time())
                with open(name, "wb") as f:
                    f.write(("X-Sender: %s\r\nX-Recipients: %s\r\n" % (sender, ", ".join(recipients))).encode() + data)
                self.reply("250 stored")
            elif verb == "QUIT":
                self.reply("221 bye")
                return
            else:
                self.reply("250 ok")

socketserver.ThreadingTCPServer.allow_reuse_address = True
socketserver.ThreadingTCPServer(("127.0.0.1", port), Session).serve_forever()
