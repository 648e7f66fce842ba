#!/usr/bin/env bash
# Builds every project of OCTA.slnx and runs the xunit tests under Mono in a virtual display.
set -euo pipefail
cd "$(dirname "$0")"
dotnet build OCTA.slnx -c Release -nologo -v q
out=tests/bin/Release/net48
# the tests start fMain, which keeps its files under the user's Documents ($HOME under Mono); their own
# temporary folder too, so no recording of the device stand-in left by a run of the program is played
export HOME=$(mktemp -d) MONO_IOMAP=all
export TMPDIR=$HOME
trap 'rm -rf "$HOME"' EXIT
xvfb-run -a -s "-screen 0 1400x1000x24" mono "$out/xunit.console.exe" "$out/Tests.dll" -parallel none -noappdomain -noshadow "$@"
