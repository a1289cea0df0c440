// The game server stand-in's mail of one player. The text of a mail is the client's localization
// payload (an object from id to text).
using System;
using System.Collections.Generic;
using System.Globalization;
using GalriVo.Inverse;

namespace GameServer
{
    public partial class Player
    {
        public readonly List<MailContentSchema> Mails = new List<MailContentSchema>();
        /// <summary>Set once the starter mails are given, at the first login.</summary>
        public bool HasStarterMails;
        private uint m_NextMailIndex = 1;

        /// <summary>A new unread mail. Its items are listed by content id, each with a GUID of its
        /// own in the mail; the bag gives it its real one when the mail is claimed.</summary>
        public MailContentSchema NewMail(string title, string text, uint gold = 0, uint soul = 0, uint crystal = 0, params uint[] itemIDs)
        {
            var mail = new MailContentSchema
            {
                Index = m_NextMailIndex++,
                Description = Newtonsoft.Json.JsonConvert.SerializeObject(new Dictionary<string, string> { { "id_mail_title", title }, { "id_mail_description", text } }),
                Gold = gold, Soul = soul, Crystal = crystal,
                AddTime = DateTime.UtcNow.ToString(StandInServer.TIME_FORMAT, CultureInfo.InvariantCulture),
            };
            for (int i = 0; i < itemIDs.Length; i++)
                mail.ItemList.Add(new BagItemSchema { GUID = (ulong)i + 1, ItemID = itemIDs[i], ItemType = (int)ItemType.Item, Level = 1 });
            Mails.Add(mail);
            return mail;
        }
    }
}
