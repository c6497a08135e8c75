#!/usr/bin/env bash
# Builds the program and the tests, starts the stand-in servers on fresh data, runs every test
# under Xvfb and stops the servers.
set -e
cd "$(dirname "$0")/.."
state=$(mktemp -d) && chmod 755 "$state"
export MONO_IOMAP=all CMS_STATE_DIR=${CMS_STATE_DIR:-$state/servers}
dotnet build tests/ConnectionMessageShuttle.Tests.csproj -nologo -v q
bash stubs/servers.sh start
trap 'bash stubs/servers.sh stop' EXIT
runner=$(dotnet nuget locals global-packages -l | sed "s/^[^:]*: *//")/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe
xvfb-run -a -s "-screen 0 1280x1024x24" mono "$runner" tests/bin/Debug/net48/ConnectionMessageShuttle.Tests.dll -noshadow "$@"
