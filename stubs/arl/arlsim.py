#!/usr/bin/env python3
"""Stand-in for the ARL spectrometer device (no real instrument involved).

Plays the instrument on one end of a linked pseudo-terminal pair, e.g.
    socat pty,link=/tmp/arlA,raw,echo=0 pty,link=/tmp/arlB,raw,echo=0
    python3 arlsim.py /tmp/arlB data.txt
while the program opens the other end (/tmp/arlA).

Framing: each command arrives as its text ending "\r"; each reply is one line ending "\r\n".
  rd      -> the next line of the data file: comma-separated intensities, "." decimals,
             one value per element line in the program's order; after the last line the
             file starts again from its first line.
  rs 0,1  -> ten status values: vacuum, spectrometer temp., mains voltage, -1000 V,
             cabinet temp., +5 V, +12 V, -12 V, +24 V, -100 V.
  other   -> OK
"""
import os
import sys
import termios
import tty

STATUS = "0.015,37.0,228,-1001,24.5,5.02,12.01,-11.98,24.10,-99.8"


def main():
    if len(sys.argv) != 3:
        sys.exit("usage: arlsim.py PTY DATAFILE")
    with open(sys.argv[2]) as f:
        data = [ln.strip() for ln in f if ln.strip()]
    if not data:
        sys.exit("no measurements in " + sys.argv[2])
    fd = os.open(sys.argv[1], os.O_RDWR | os.O_NOCTTY)
    tty.setraw(fd, termios.TCSANOW)
    nxt = 0
    buf = b""
    while True:
        chunk = os.read(fd, 256)
        if not chunk:
            break
        # Single bytes outside ASCII (e.g. 128, the program's abort) are not commands.
        buf += bytes(b for b in chunk if b < 0x80)
        while b"\r" in buf or b"\n" in buf:
            i = min(p for p in (buf.find(b"\r"), buf.find(b"\n")) if p >= 0)
            cmd, buf = buf[:i].decode("ascii", "replace").strip(), buf[i + 1:]
            if not cmd:
                continue
            if cmd == "rd":
                reply = data[nxt]
                nxt = (nxt + 1) % len(data)
            elif cmd == "rs 0,1":
                reply = STATUS
            else:
                reply = "OK"
            print(cmd, "->", reply, flush=True)
            os.write(fd, (reply + "\r\n").encode("ascii"))


if __name__ == "__main__":
    main()
