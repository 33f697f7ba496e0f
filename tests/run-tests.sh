#!/usr/bin/env bash
# Builds the solution and runs every test assembly under Mono (WinForms under Xvfb), each in a
# runner process of its own without application domains (Mono's are crash-prone: CI once aborted in
# mono_metadata_decode_row), from a fresh temporary folder that also serves as HOME, since the code
# writes folders under both.
set -eu
root=$(cd "$(dirname "$0")/.." && pwd)
dotnet build "$root/NCLite.sln" -nologo -v q
runner=$(ls "${NUGET_PACKAGES:-$HOME/.nuget/packages}"/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe)
dlls=$(ls "$root"/tests/*/bin/Debug/net48/*.Tests.dll 2>/dev/null || true)
[ -n "$dlls" ] || { echo "no test assemblies"; exit 0; }
work=$(mktemp -d)
cd "$work"
rc=0
for dll in $dlls; do
  HOME="$work" MONO_IOMAP=all xvfb-run -a mono "$runner" "$dll" -noappdomain || rc=$?
done
exit $rc
