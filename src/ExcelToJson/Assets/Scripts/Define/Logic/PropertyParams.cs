/*
 * Multipliers for combat values, each starting at a Property of 1. Only AimLineLenth and
 * StorageParam are written by protobuf, as tags 1 and 2. The rest are excluded from both protobuf
 * and Json.NET output and exist only at runtime.
 */
using Define;
using Define.Buff;
using ProtoBuf;

namespace Define
{
    [ProtoContract]
    public class PropertyParams
    {
        [ProtoIgnore]
        [Newtonsoft.Json.JsonIgnore]
        public Property DmgParam = new Property(1);
        [ProtoIgnore]
        [Newtonsoft.Json.JsonIgnore]
        public Property DmgedParam = new Property(1);
        [ProtoIgnore]
        [Newtonsoft.Json.JsonIgnore]
        public Property HeadHitParam = new Property(1);
        
        /// <summary>
        /// The tag number identifies the field on the wire, so changing it breaks data already
        /// written.
        /// </summary>
        [ProtoMember(1, IsRequired = false)]
        public Property AimLineLenth = new Property(1);
        [ProtoIgnore]
        [Newtonsoft.Json.JsonIgnore]
        public Property Robust = new Property(1);
        [ProtoIgnore]
        [Newtonsoft.Json.JsonIgnore]
        public Property ReloadTime = new Property(1);
        [ProtoIgnore]
        [Newtonsoft.Json.JsonIgnore]
        public Property HitrecoverTime = new Property(1);
        [ProtoMember(2, IsRequired = false)]
        public Property StorageParam = new Property(1);
        [ProtoIgnore]
        [Newtonsoft.Json.JsonIgnore]
        public Property SpeadModify = new Property(1);
        [ProtoIgnore]
        [Newtonsoft.Json.JsonIgnore]
        public Property BulletSpeedParam = new Property(1);

        public bool ShouldSerializeAimLineX()
        {
            return AimLineLenth.Value != 1;
        }

        /// <summary>
        /// Json.NET's ShouldSerialize naming convention omits StorageParam from JSON while its
        /// Value is still the default of 1.
        /// </summary>
        public bool ShouldSerializeStorageParam()
        {
            return StorageParam.Value != 1;
        }
    }
}
