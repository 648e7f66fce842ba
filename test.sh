#!/usr/bin/env bash
# Builds every project of OCTA.slnx and runs the xunit tests under Mono in a virtual display.
set -euo pipefail
cd "$(dirname "$0")"
dotnet build OCTA.slnx -c Release -nologo -v q
packages=$(dotnet nuget locals global-packages -l | sed 's/^global-packages: //')
export MONO_IOMAP=all
xvfb-run -a mono "$packages/xunit.runner.console/2.9.3/tools/net472/xunit.console.exe" \
    tests/bin/Release/net48/Tests.dll -parallel none -noshadow "$@"
