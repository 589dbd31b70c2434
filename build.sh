#!/usr/bin/env bash
# Builds everything: the native stand-in stubs/libopenssl, then every project of all.slnx.
set -e
cd "$(dirname "$0")"
gcc -shared -fPIC -O2 -o stubs/libopenssl/libopenssl.so stubs/libopenssl/libopenssl.c -lcrypto
dotnet build all.slnx -nologo -v q
