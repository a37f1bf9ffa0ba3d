/*
 * Builds the session open and close calls for the external service and reads the session guid out
 * of the OpenAsi reply. SerializationUtil holds the XmlSerializer helpers for this file and for
 * clsPromissory. Each helper takes the root element name as an argument, so one type can be read
 * from replies whose root names differ. Every request in a session must carry the guid returned by
 * Deserializer, and the session ends with the CloseAsi request.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Security;
using System.Xml;
using System.Xml.Linq;
using System.Xml.Serialization;

namespace IxreRix.Classes.AllPS
{
    public static class clsRequests
    {
        /// <summary>
        /// Places the credentials and product details between their tags, escaped as XML text.
        /// user_if is always the fixed text allps-ws.
        /// </summary>
        public static string BuildOpenAsiRequest(string uid, string pwd, string machinename, string integrator, string product, string productversion)
        {
            string req = @"<methods><OpenAsi><uid>" + SecurityElement.Escape(uid) + @"</uid><pwd>" + SecurityElement.Escape(pwd) + @"</pwd><machine>" + SecurityElement.Escape(machinename)
                    + @"</machine><user_if>allps-ws</user_if><integrator>" + SecurityElement.Escape(integrator) + @"</integrator><product>" + SecurityElement.Escape(product) + @"</product><version>" + SecurityElement.Escape(productversion)
                    + @"</version></OpenAsi></methods>";
            return req;
        }

        /// <summary>
        /// The guid must be the one returned by Deserializer for the session being closed.
        /// </summary>
        public static string BuildCloseAsiRequest(string guid)
        {
            string req = @"<methods><CloseAsi><guid>" + guid + @"</guid></CloseAsi></methods>";
            return req;
        }

        /// <summary>
        /// Reads the reply as a list under a responses root and uses only the first entry. It
        /// returns that entry's guid and fills Response with reply_str at index 0 and reply_cd at
        /// index 1. An empty list makes doc[0] throw.
        /// </summary>
        public static string Deserializer(string xmlString, out string[] Response)
        {
            string guid;
            Response = new String[2];
            List<OpenAsi> doc = new List<OpenAsi>();
            doc = SerializationUtil.DeserializeList<OpenAsi>(xmlString, "responses");
            guid = doc[0].guid;
            Response[0] = doc[0].reply_str;
            Response[1] = doc[0].reply_cd;

            return guid;
        }


        /// <summary>
        /// Models the OpenAsi reply. Each property maps to a child element of the same name, and
        /// properties with no element stay null.
        /// </summary>
        [XmlRoot("OpenAsi")]
        public class OpenAsi
        {
            public string uid { get; set; }
            public string pwd { get; set; }
            public string machine { get; set; }
            public string user_if { get; set; }
            public string integrator { get; set; }
            public string product { get; set; }
            public string version { get; set; }
            public string guid { get; set; }
            public string org { get; set; }
            public string branch { get; set; }
            public string def_ifee_type { get; set; }
            public string def_track_cd { get; set; }
            /// <summary>
            /// def_track_days is the only int in this class, so its element must hold numeric text
            /// or deserialization throws.
            /// </summary>
            public int def_track_days { get; set; }
            public string def_ct_status { get; set; }
            public string def_acc_type { get; set; }
            public string def_frequency { get; set; }
            public string def_wal_sponsor { get; set; }
            public string def_prom_term { get; set; }
            public string coll_fields_type { get; set; }
            public string branch_desc { get; set; }
            public string bank_inscription { get; set; }
            public string cr_aedo { get; set; }
            public string cr_card_naedo { get; set; }
            public string cr_naedo { get; set; }
            public string cr_acc_status { get; set; }
            public string cr_card_eft { get; set; }
            public string cr_eft { get; set; }
            public string cr_card_geft { get; set; }
            public string cr_geft { get; set; }
            public string cr_card_seft { get; set; }
            public string cr_seft { get; set; }
            public string cr_pre_create { get; set; }
            public string cr_card_acol { get; set; }
            public string cr_acol { get; set; }
            public string cr_acol_auth { get; set; }
            public string cr_acol_rt { get; set; }
            public string cr_acol_offline { get; set; }
            public string chg_track { get; set; }
            public string chg_ct_status { get; set; }
            public string chg_dt_adjust { get; set; }
            public string chg_inst_act_dt { get; set; }
            public string chg_inst_amt { get; set; }
            public string can_contract { get; set; }
            public string can_inst { get; set; }
            public string recall_inst { get; set; }
            public string add_clt_acc { get; set; }
            public string add_clt_pmt { get; set; }
            public string cr_wallet { get; set; }
            public string can_wal_link { get; set; }
            public string link_wal { get; set; }
            public string response { get; set; }
            public string responseText { get; set; }
            public string reply_cd { get; set; }
            public string reply_str { get; set; }
        }

        /// <summary>
        /// guid is typed as Guid here, so its element must hold valid GUID text for XmlSerializer
        /// to read it.
        /// </summary>
        [XmlRoot("CloseAsi")]
        public class CloseAsi
        {
            public Guid guid { get; set; }
            public string reply_cd { get; set; }
            public string reply_str { get; set; }
        }


        public class Replies
        {
            public Guid guid { get; set; }
            public string reply_cd { get; set; }
            public string reply_str { get; set; }
        }
    }

    public static class SerializationUtil
    {
        // A serializer made with a root override builds an assembly that is never unloaded, so each
        // type and root name gets one, made once.
        private static readonly ConcurrentDictionary<Tuple<Type, string>, XmlSerializer> Serializers = new ConcurrentDictionary<Tuple<Type, string>, XmlSerializer>();

        private static XmlSerializer GetSerializer(Type type, string attr)
        {
            return Serializers.GetOrAdd(Tuple.Create(type, attr), key => new XmlSerializer(key.Item1, new XmlRootAttribute(key.Item2)));
        }

        /// <summary>
        /// Reads from the document's root reader, with its root name replaced by attr.
        /// </summary>
        public static T Deserialize<T>(XDocument doc, string attr)
        {
            var serializer = GetSerializer(typeof(T), attr);
            using (var reader = doc.Root.CreateReader())
            {
                reader.MoveToContent();
                reader.MoveToFirstAttribute();
                return (T)serializer.Deserialize(reader);
            }
        }

        public static XDocument Serialize<T>(T value)
        {
            var serializer = new System.Xml.Serialization.XmlSerializer(typeof(T));
            var doc = new XDocument();
            using (var writer = doc.CreateWriter())
            {
                serializer.Serialize(writer, value);

            }
            return doc;
        }

        /// <summary>
        /// Reads a List&lt;T&gt; whose root element name is attr. Each child element that matches
        /// the item type becomes one entry.
        /// </summary>
        public static List<T> DeserializeList<T>(string xmlString, string attr)
        {
            var serializer = GetSerializer(typeof(List<T>), attr);
            using (var reader = new StringReader(xmlString))
            {
                return (List<T>)serializer.Deserialize(reader);
            }
        }

        /// <summary>
        /// Overriding the root with attr lets an element such as GetPromissory deserialize into a
        /// type with a different name.
        /// </summary>
        public static T DeserializeSingle<T>(string xmlString, string attr)
        {
            var serializer = GetSerializer(typeof(T), attr);
            using (var reader = new StringReader(xmlString))
            {
                return (T)serializer.Deserialize(reader);
            }
        }
    }
}
