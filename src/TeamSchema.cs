/*
 * A protobuf-net message with one repeated member, the team's members, and no other state.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
namespace GalriVo.Inverse
{
  /// <summary>
  /// One team: its members in slot order.
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"TeamSchema")]
  public class TeamSchema : global::ProtoBuf.IExtensible
  {
    public TeamSchema() {}
    
    /// <summary>
    /// This get-only list is created with the object, so it is never null. The serializer appends
    /// each decoded tag 1 member to it, and reading into an instance that already has members
    /// appends after them. An empty team writes no tag 1 at all.
    /// </summary>
    private readonly List<TeamMemberSchema> _MemberList = new List<TeamMemberSchema>();
    [global::ProtoBuf.ProtoMember(1, Name=@"MemberList", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public List<TeamMemberSchema> MemberList
    {
      get { return _MemberList; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
}
