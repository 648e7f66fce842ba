#!/usr/bin/env bash
# Builds OCTA SW, creates the databases in the DB folder when they are absent, and starts the program
# under Mono. DB folder: the first argument, else $HOME/RENSARA/OCTA/db (the program's default).
set -euo pipefail
cd "$(dirname "$0")"
dotnet build DralaDex/DralaDex.csproj -c Release -nologo -v q
app=DralaDex/bin/Release/net48
db=${1:-$HOME/RENSARA/OCTA/db}
sh "$app/db/install-db.sh" "$db"
[ $# -ge 1 ] && sed -i "s|<add key=\"pathOCTADB\" value=\"[^\"]*\" />|<add key=\"pathOCTADB\" value=\"$db\" />|" "$app/DralaDex.exe.config"
cd "$app"
export MONO_IOMAP=all
if [ -n "${DISPLAY:-}" ]; then exec mono DralaDex.exe; else exec xvfb-run -a -s "-screen 0 1400x1000x24" mono DralaDex.exe; fi
