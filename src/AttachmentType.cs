using System.Collections.Generic;

/// <summary>
/// Used to determine if an attachment can be attached to a specific attachment slot, a chassis can only have the chass_infantry attachment type
/// and a aptor_gun attachment can go on either the left arm or right arm slot if there is no limit standard. Is also used to limit the number of attachments of
/// a certain type to one only.
/// </summary>
namespace RalveZa {
    /// <summary>
    /// Every instance registers itself by id in a shared dictionary when it is created.
    /// </summary>
    public class AttachmentType {
        private string _id;

        private static Dictionary<string, AttachmentType> idDict;

        public static AttachmentType CEO = new AttachmentType("ceo");
        public static AttachmentType UNIT = new AttachmentType("unit");

        public AttachmentType(string id) {
            // The static fields below run their constructors during static initialization, so the
            // dictionary is created on first use here.
            if (idDict == null) {
                idDict = new Dictionary<string, AttachmentType>();
            }

            this.id = id;
        }

        public string id {

            get { return _id; }
            set {
                _id = value;
                // Add throws on a duplicate id, so two types with the same id cannot be created.
                idDict.Add(value, this);

            }
        }

        /// <summary>
        /// Returns null for unknown ids.
        /// </summary>
        public static AttachmentType GetById(string id) {
            AttachmentType type = null;
            idDict.TryGetValue(id, out type);

            return type;
        }


    }
}
