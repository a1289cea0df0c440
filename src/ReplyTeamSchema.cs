/*
 * Describes a set of teams: a signed MainTeam, a signed TeamNumber and a repeated TeamSchema list
 * at tag 3.
 */
#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using System.Collections.Generic;

namespace GalriVo.Inverse {
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ReplyTeamSchema")]
  public class ReplyTeamSchema : global::ProtoBuf.IExtensible
  {
    public ReplyTeamSchema() {}
    
    private int _MainTeam = default(int);
    /// <summary>
    /// MainTeam is a plain int that nothing here checks against TeamList. 0 is both the default and
    /// the value read when tag 1 is absent.
    /// </summary>
    [global::ProtoBuf.ProtoMemberAttribute(1, IsRequired = false, Name=@"MainTeam", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValueAttribute(default(int))]
    public int MainTeam
    {
      get { return _MainTeam; }
      set { _MainTeam = value; }
    }

    private int _TeamNumber = default(int);
    [global::ProtoBuf.ProtoMemberAttribute(2, IsRequired = false, Name=@"TeamNumber", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValueAttribute(default(int))]
    public int TeamNumber
    {
      get { return _TeamNumber; }
      set { _TeamNumber = value; }
    }

    /// <summary>
    /// The team list is readonly, created empty and filled in place on decode. Callers add teams
    /// through TeamList rather than assigning a new list, and an empty list writes no bytes.
    /// </summary>
    private readonly List<global::GalriVo.Inverse.TeamSchema> _TeamList = new List<global::GalriVo.Inverse.TeamSchema>();
    [global::ProtoBuf.ProtoMemberAttribute(3, Name=@"TeamList", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public List<global::GalriVo.Inverse.TeamSchema> TeamList
    {
      get { return _TeamList; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
}

#pragma warning restore 1591, 0612, 3021
#endregion
