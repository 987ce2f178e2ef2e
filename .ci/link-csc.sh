#!/bin/bash
# Mono.TextTemplating compiles templates with csc.exe from Mono's own folder, which Debian's Mono lacks: restore Roslyn's csc
# (NuGet Microsoft.Net.Compilers.Toolset 4.14.0, tasks/net472) and link each of its files that Mono's folder lacks into it.
set -e
tmp=$(mktemp -d)
echo '<Project Sdk="Microsoft.NET.Sdk"><PropertyGroup><TargetFramework>net48</TargetFramework></PropertyGroup><ItemGroup>
  <PackageDownload Include="Microsoft.Net.Compilers.Toolset" Version="[4.14.0]" /></ItemGroup></Project>' > "$tmp/csc.csproj"
dotnet restore "$tmp/csc.csproj" --packages /usr/local/lib/roslyn
rm -rf "$tmp"
for f in /usr/local/lib/roslyn/microsoft.net.compilers.toolset/4.14.0/tasks/net472/*; do
  if [ -f "$f" ] && [ ! -e "/usr/lib/mono/4.5/${f##*/}" ]; then ln -s "$f" /usr/lib/mono/4.5/; fi
done
