/*
 * Builds and exposes the protobuf file descriptor for the CostConfig and CostConfigRoot messages
 * so the protobuf runtime can reflect over them. The static constructor decodes an embedded
 * serialized descriptor, links it to ObjectConfigReflection's descriptor as its one dependency,
 * and maps each message type to its generated class and parser.
 */
#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;

/// <summary>Holder for reflection information generated from CostConfig.proto</summary>
public static partial class CostConfigReflection {

  #region Descriptor
  /// <summary>File descriptor for CostConfig.proto</summary>
  public static pbr::FileDescriptor Descriptor {
    get { return descriptor; }
  }
  private static pbr::FileDescriptor descriptor;

  /// <summary>
  /// Runs once, before the first access to Descriptor. It reads ObjectConfigReflection.Descriptor,
  /// so that file's descriptor is built first.
  /// </summary>
  static CostConfigReflection() {
    byte[] descriptorData = global::System.Convert.FromBase64String(
        string.Concat(
          "ChBDb3N0Q29uZmlnLnByb3RvGhJPYmplY3RDb25maWcucHJvdG8iNwoKQ29z",
          "dENvbmZpZxIKCgJpZBgBIAEoBRIdCgRsaXN0GAIgAygLMg8uT2JqZWN0S2V5",
          "Q291bnQieQoOQ29zdENvbmZpZ1Jvb3QSKwoGY29uZmlnGAEgAygLMhsuQ29z",
          "dENvbmZpZ1Jvb3QuQ29uZmlnRW50cnkaOgoLQ29uZmlnRW50cnkSCwoDa2V5",
          "GAEgASgFEhoKBXZhbHVlGAIgASgLMgsuQ29zdENvbmZpZzoCOAFiBnByb3Rv",
          "Mw=="));
    descriptor = pbr::FileDescriptor.FromGeneratedCode(descriptorData,
        new pbr::FileDescriptor[] { global::ObjectConfigReflection.Descriptor, },
        new pbr::GeneratedClrTypeInfo(null, new pbr::GeneratedClrTypeInfo[] {
          new pbr::GeneratedClrTypeInfo(typeof(global::CostConfig), global::CostConfig.Parser, new[]{ "Id", "List" }, null, null, null),
          new pbr::GeneratedClrTypeInfo(typeof(global::CostConfigRoot), global::CostConfigRoot.Parser, new[]{ "Config" }, null, null, new pbr::GeneratedClrTypeInfo[] { null, })
        }));
  }
  #endregion

}

#endregion Designer generated code
