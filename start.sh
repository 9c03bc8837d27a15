#!/usr/bin/env bash
# Builds if needed and starts ADLockOut under Mono on the current DISPLAY, with the Active Directory
# stand-in serving a working copy of the sample directory (DIRECTORY_LDIF, kept between starts).
set -e
cd "$(dirname "$0")"
dotnet build 001_ADLockOut -nologo -v q
export DIRECTORY_LDIF="${DIRECTORY_LDIF:-$HOME/.adlockout/directory.ldif}"
if [ ! -f "$DIRECTORY_LDIF" ]; then
    mkdir -p "$(dirname "$DIRECTORY_LDIF")"
    cp stubs/System.DirectoryServices/sample.ldif "$DIRECTORY_LDIF"
fi
exec mono 001_ADLockOut/bin/Debug/net48/ADLockOut.exe "$@"
