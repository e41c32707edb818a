#!/bin/sh
# Wav2Mp3 "<source.wav>" "<destination>": encodes the wave file to MP3 (128 kbps) with LAME
# (Debian's package lame). The server's auto-export runs it, from the server's folder.
exec lame --quiet -b 128 "$1" "$2"
