#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using scg = global::System.Collections.Generic;
namespace COMMON {
    #region Messages

    [global::ProtoBuf.ProtoContractAttribute(Name=@"common_info")]
    [global::System.SerializableAttribute]
    public class common_info : global::ProtoBuf.IExtensible {
      private string _key;

      /// <summary>
      /// Field number 1 is what goes on the wire; changing it breaks compatibility with data
      /// already serialised, while Name only sets the contract name.
      /// </summary>
      [global::ProtoBuf.ProtoMemberAttribute(1, IsRequired = true, Name=@"key", DataFormat = global::ProtoBuf.DataFormat.Default)]
      public string key
      {
        get { return _key; }
        set { _key = value; }
      }
      private string _iv;

      [global::ProtoBuf.ProtoMemberAttribute(2, IsRequired = true, Name=@"iv", DataFormat = global::ProtoBuf.DataFormat.Default)]
      public string iv
      {
        get { return _iv; }
        set { _iv = value; }
      }
      private string _encodeType;

      [global::ProtoBuf.ProtoMemberAttribute(3, IsRequired = true, Name=@"encodeType", DataFormat = global::ProtoBuf.DataFormat.Default)]
      public string encodeType
      {
        get { return _encodeType; }
        set { _encodeType = value; }
      }
      /// <summary>
      /// Holds unknown fields met while deserialising; it is created only on demand.
      /// </summary>
      private global::ProtoBuf.IExtension extensionObject;
      /// <summary>
      /// Explicit interface implementation, reachable only through IExtensible;
      /// Extensible.GetExtensionObject creates the backing object when createIfMissing is true and
      /// otherwise may return null.
      /// </summary>
      global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    [global::ProtoBuf.ProtoContractAttribute(Name=@"welmeza_info")]
    [global::System.SerializableAttribute]
    public class welmeza_info : global::ProtoBuf.IExtensible {
      private string _gcode;
      [global::ProtoBuf.ProtoMemberAttribute(1, IsRequired = true, Name=@"gcode", DataFormat = global::ProtoBuf.DataFormat.Default)]
      public string gcode
      {
        get { return _gcode; }
        set { _gcode = value; }
      }

      private string _key;

      [global::ProtoBuf.ProtoMemberAttribute(2, IsRequired = true, Name=@"key", DataFormat = global::ProtoBuf.DataFormat.Default)]
      public string key
      {
        get { return _key; }
        set { _key = value; }
      }
      private string _iv;

      [global::ProtoBuf.ProtoMemberAttribute(3, IsRequired = true, Name=@"iv", DataFormat = global::ProtoBuf.DataFormat.Default)]
      public string iv
      {
        get { return _iv; }
        set { _iv = value; }
      }
      private string _encodeType;

      [global::ProtoBuf.ProtoMemberAttribute(4, IsRequired = true, Name=@"encodeType", DataFormat = global::ProtoBuf.DataFormat.Default)]
      public string encodeType
      {
        get { return _encodeType; }
        set { _encodeType = value; }
      }
      private string _clientSecretKey;

      /// <summary>
      /// clientSecretKey exists only in this message, as field 5.
      /// </summary>
      [global::ProtoBuf.ProtoMemberAttribute(5, IsRequired = true, Name=@"clientSecretKey", DataFormat = global::ProtoBuf.DataFormat.Default)]
      public string clientSecretKey
      {
        get { return _clientSecretKey; }
        set { _clientSecretKey = value; }
      }
      /// <summary>
      /// Same per-instance extension storage as in common_info.
      /// </summary>
      private global::ProtoBuf.IExtension extensionObject;
      global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    #endregion
}

#endregion Designer generated code
