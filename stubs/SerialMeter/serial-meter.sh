#!/usr/bin/env bash
# Starts the RS232 stand-in meter: a socat pseudo-terminal pair whose near end is linked as PORT
# (default /dev/ttyUSB9, a name Mono's SerialPort.GetPortNames lists; /dev needs root) and whose
# far end is answered by SerialMeter.exe. Build it first: dotnet build stubs/SerialMeter
# Usage: serial-meter.sh [PORT [meter type [type of the unit behind it]]]; Ctrl-C stops it.
set -euo pipefail
here=$(cd "$(dirname "$0")" && pwd)
port=${1:-/dev/ttyUSB9}
far=$(mktemp -u /tmp/serial-meter.XXXXXX)
socat pty,raw,echo=0,link="$port" pty,raw,echo=0,link="$far" &
trap 'kill $!' EXIT
while [ ! -e "$far" ] || [ ! -e "$port" ]; do sleep 0.1; done
echo "Meter on $port (start the terminal with LD_PRELOAD=$here/bin/Debug/net48/libmodemlines.so)"
mono "$here/bin/Debug/net48/SerialMeter.exe" "$far" "${@:2}"
