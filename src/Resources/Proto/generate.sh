#!/bin/sh
# Remakes the protobuf message classes (src/*.g.cs) and the configs (src/Resources/*.bytes) from the
# .proto schemas and the text sources (*.txtpb) in this folder, with Debian's protoc 3.21.
set -e
cd "$(dirname "$0")"
protoc -I. --csharp_out=../.. --csharp_opt=file_extension=.g.cs *.proto
# Classes that src/ already holds as first-commit files are removed from the generated code.
drop() { perl -0pi -e "s{(?:^///[^\n]*\n)*^public [\w ]*partial class $2\b.*?^\}\n\n?}{}ms" "../../$1"; }
drop CostConfig.g.cs CostConfigReflection
drop RewardConfig.g.cs RewardConfig
drop EventConfig.g.cs EventConfigRoot
protoc -I. --encode=ObjectConfigRoot ObjectConfig.proto < object.txtpb > ../object.bytes
protoc -I. --encode=CostConfigRoot CostConfig.proto < cost.txtpb > ../cost.bytes
protoc -I. --encode=RewardConfigRoot RewardConfig.proto < reward.txtpb > ../reward.bytes
protoc -I. --encode=EventConfigRoot EventConfig.proto < event.txtpb > ../event.bytes
protoc -I. --encode=GuideConfigRoot GuideConfig.proto < guide.txtpb > ../guide.bytes
