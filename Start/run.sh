#!/usr/bin/env bash
# Starts the machine simulator on a loopback port with the sample part, then the console start
# under Xvfb, from a fresh temporary folder that is also HOME; stops the simulator afterwards.
# Builds nothing: build the solution (and stubs/MachineSimulator) first. The built start is copied
# into the temporary folder and run from there, because without an installation the data folders
# (machine definition, programs, probe files, reports) are made beside the executable.
# Usage: Start/run.sh [switches for Core, e.g. -d4]   (commands are read from standard input)
# The machine definition (NCGAGE.DAT) an installation would hold is written into the data folder:
# MACHINE=FILE (default the program's own default definition), its 127.0.0.1:5800 set to PORT
# (default 5800).
set -u
root=$(cd "$(dirname "$0")/.." && pwd)
port=${PORT:-5800}
machine=$(realpath "${MACHINE:-$root/003_GlobalResource/src/Resources/DefaultMachineDefinition.xml}")
work=$(mktemp -d)
mono "$root/stubs/MachineSimulator/bin/Debug/net48/MachineSimulator.exe" "$port" "$root/stubs/MachineSimulator/sample-part.txt" >"$work/simulator.log" 2>&1 &
sim=$!
trap 'kill $sim 2>/dev/null; wait $sim 2>/dev/null' EXIT
sleep 1
cd "$work"
cp -r "$root/Start/bin/Debug/net48" "$work/app"
data="$work/app/Metrology/NC Gage/Data Center"
mkdir -p "$data"
sed "s/127\.0\.0\.1:5800/127.0.0.1:$port/" "$machine" >"$data/NCGAGE.DAT"
HOME="$work" MONO_IOMAP=all xvfb-run -a mono "$work/app/Start.exe" "$@"
