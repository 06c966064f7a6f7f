// Stand-in for Spine.Skeleton (Spine runtime), written for this project.
using System.Collections.Generic;
namespace Spine
{
    public class Skeleton
    {
        readonly Dictionary<string, Slot> slots = new Dictionary<string, Slot>();

        public Skin Skin { get; private set; }

        public void SetSkin(string skinName)
        {
            Skin = new Skin(skinName);
        }

        // Nothing is posed here.
        public void SetSlotsToSetupPose() { }

        // Any slot name is accepted; the slot is made when first named.
        public void SetAttachment(string slotName, string attachmentName)
        {
            FindSlot(slotName).Attachment = new Attachment(attachmentName);
        }

        public Slot FindSlot(string slotName)
        {
            if (!slots.TryGetValue(slotName, out Slot slot)) slots[slotName] = slot = new Slot();
            return slot;
        }
    }
}
