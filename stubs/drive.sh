#!/usr/bin/env bash
# Stand-in for the serial cable to a servo drive. Builds the solution and the pty-modem shim, joins
# two pseudo-terminals with socat, starts the drive stand-in (stubs/Drive) on one end, with the
# register=value file named by DRIVE_REGISTERS if set, and runs COMMAND with the other end in
# DRIVE_PORT, LD_PRELOAD (the shim) and MONO_IOMAP=all; then stops what it started.
# Usage: stubs/drive.sh COMMAND...
root=$(cd "$(dirname "$0")/.." && pwd)
tmp=$(mktemp -d)
trap 'kill $drive_pid $socat_pid 2>/dev/null; rm -rf "$tmp"' EXIT
dotnet build "$root" -nologo -v q >&2 || exit 1
gcc -shared -fPIC -o "$tmp/pty-modem.so" "$root/stubs/pty-modem.c" -ldl || exit 1
socat pty,raw,echo=0,link="$tmp/drive" pty,raw,echo=0,link="$tmp/port" &
socat_pid=$!
while [ ! -e "$tmp/drive" ] || [ ! -e "$tmp/port" ]; do
  kill -0 $socat_pid 2>/dev/null || { echo "drive.sh: socat did not start" >&2; exit 1; }
  sleep 0.1
done
export LD_PRELOAD="$tmp/pty-modem.so" MONO_IOMAP=all DRIVE_PORT=$(readlink -f "$tmp/port")
mono "$root/stubs/Drive/bin/Debug/net48/Drive.exe" "$tmp/drive" ${DRIVE_REGISTERS:+"$DRIVE_REGISTERS"} > "$tmp/drive.log" &
drive_pid=$!
while ! grep -q ready "$tmp/drive.log"; do
  kill -0 $drive_pid 2>/dev/null || { echo "drive.sh: the drive stand-in did not start" >&2; exit 1; }
  sleep 0.1
done
echo "drive.sh: the drive stand-in answers on DRIVE_PORT=$DRIVE_PORT (choose it as the serial port)" >&2
"$@"
