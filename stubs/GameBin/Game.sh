#!/bin/sh
# Stand-in for the game, which is not part of this project: it prints the launcherSettings.txt
# that the launcher wrote beside it.
cd "$(dirname "$0")" && echo "Game started with launcherSettings.txt:" && cat launcherSettings.txt
