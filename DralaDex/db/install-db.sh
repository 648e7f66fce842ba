#!/bin/sh
# Creates OCTA's databases in the given DB
# folder when they are absent: octadb.db (registered by the program as octadb_Test_01012019.db)
# unless a project database (octadb*.db) is there, and dbSettings.db. Needs the sqlite3 CLI.
# Usage: install-db.sh <dbfolder>
set -e
[ $# -eq 1 ] || { echo "usage: $0 <dbfolder>" >&2; exit 2; }
here=$(dirname "$0")
mkdir -p "$1"
if ! ls "$1"/octadb*.db >/dev/null 2>&1; then
    sqlite3 "$1/octadb.db" < "$here/octadb.sql"
fi
if [ ! -f "$1/dbSettings.db" ]; then
    sqlite3 "$1/dbSettings.db" < "$here/dbSettings.sql"
fi
