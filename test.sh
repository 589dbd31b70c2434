#!/usr/bin/env bash
# Builds everything and runs the tests under Mono.
set -e
cd "$(dirname "$0")"
./build.sh
export LD_LIBRARY_PATH="$PWD/stubs/libopenssl${LD_LIBRARY_PATH:+:$LD_LIBRARY_PATH}" MONO_IOMAP=all
# Under Mono a test AppDomain reads Tests.dll.config only at times, so the runner runs the tests in its own
# domain, beside them, with their settings as its own.
cp ~/.nuget/packages/xunit.runner.console/2.9.3/tools/net48/{xunit.console.exe,xunit.runner.*.dll} tests/bin/
cp tests/App.config tests/bin/xunit.console.exe.config
mono tests/bin/xunit.console.exe tests/bin/Tests.dll -noappdomain "$@"
