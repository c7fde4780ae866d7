#!/usr/bin/env bash
# Installs what is missing, starts PostgreSQL, prepares the getarchive database from db/, builds the
# program, its tests and the SQL Server stand-in (stubs/SqlServer), and starts the stand-in.
#   ./setup.sh           keeps the database where it is there already
#   ./setup.sh --fresh   loads the database anew from db/
set -euo pipefail
cd "$(dirname "$0")"

packages="mono-devel xvfb xauth postgresql fonts-wqy-microhei"
if ! dpkg -s $packages >/dev/null 2>&1; then
	apt-get update
	DEBIAN_FRONTEND=noninteractive apt-get install -y $packages
fi

version=$(ls /etc/postgresql | sort -n | tail -1)
# A machine image can leave the pid and lock files of a server that is gone: when nothing answers, start it anew.
if [ "$(pg_isready -q; echo $?)" = 2 ]; then
	rm -f "/var/lib/postgresql/$version/main/postmaster.pid" /var/run/postgresql/.s.PGSQL.5432.lock
	pg_ctlcluster "$version" main start
fi
for _ in $(seq 100); do
	pg_isready -q && break
	sleep 0.2
done
psql_admin() { su postgres -c "psql -qtA -v ON_ERROR_STOP=1 $*"; }
standin_running() { [ -f .standin.pid ] && kill -0 "$(cat .standin.pid)" 2>/dev/null; }

if [ "${1:-}" = --fresh ] && standin_running; then
	kill "$(cat .standin.pid)"
	rm .standin.pid
fi
[ -n "$(psql_admin "-c \"select 1 from pg_roles where rolname = 'getarchive'\"")" ] ||
	psql_admin "-c \"create role getarchive login password 'getarchive'\""
[ "${1:-}" = --fresh ] && psql_admin "-c 'drop database if exists getarchive'"
if [ -z "$(psql_admin "-c \"select 1 from pg_database where datname = 'getarchive'\"")" ]; then
	psql_admin "-c \"create database getarchive owner getarchive encoding 'UTF8' template template0\""
	PGPASSWORD=getarchive psql -h 127.0.0.1 -U getarchive -d getarchive -q -v ON_ERROR_STOP=1 -f db/schema.sql -f db/seed.sql
fi

dotnet build -v q -nologo stubs/SqlServer
dotnet build -v q -nologo tests/GenerateArchive.Tests

if ! standin_running; then
	nohup dotnet stubs/SqlServer/bin/Debug/net10.0/SqlServer.dll > standin.log 2>&1 &
	echo $! > .standin.pid
	for _ in $(seq 50); do
		grep -q listening standin.log && break
		sleep 0.2
	done
fi
