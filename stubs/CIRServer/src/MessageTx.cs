// Scheduling-server stand-in: message types and subscriptions (8063-8065), SMS and mail settings (8067, 8068).
using System.Linq;
using System.Xml.Linq;

namespace CIRServer
{
    public static class MessageTx
    {
        private static readonly string[] Channels = { "weixin", "mobile", "email" };
        private static readonly string[] Api = { "sms_api_url", "sms_api_type", "sms_encode", "mail_api_url", "mail_api_type", "mail_encode" };

        // On the wire "0" is yes (ECtlBool.True).
        private static string Flags(XElement m)
        {
            return string.Join("|", Channels.Select(c => (string)m.Attribute(c) == "Y" ? "0" : "1"));
        }

        private static string Head(XElement t)
        {
            return string.Join("|", new[] { "id", "type", "range", "level" }.Select(a => (string)t.Attribute(a))) + "|" + Store.SafeField(t.Value);
        }

        private static XElement Subscriber(Store s, string user)
        {
            return s.Msgs.Root.Elements("subscribes").Elements("user").FirstOrDefault(u => (string)u.Attribute("name") == user);
        }

        /// <summary>n|{msgid|type|range|level|desc|weixin|mobile|email&amp;}* with the default channels.</summary>
        [Tx(8063)]
        private static Reply Types(Store s, Request r)
        {
            var types = s.Msgs.Root.Elements("types").Elements("msg").ToList();
            return Reply.Ok(types.Count + "|" + string.Concat(types.Select(t => Head(t) + "|" + Flags(t) + "&")));
        }

        /// <summary>username| → n|{msgid|type|range|level|desc|own("1" when the user defined it)|3 own channels|3 default channels&amp;}*</summary>
        [Tx(8064)]
        private static Reply Subscriptions(Store s, Request r)
        {
            if (s.User(r[1]) == null) return Reply.Fail("用户" + r[1] + "不存在");
            XElement sub = Subscriber(s, r[1]);
            var types = s.Msgs.Root.Elements("types").Elements("msg").ToList();
            return Reply.Ok(types.Count + "|" + string.Concat(types.Select(t =>
            {
                XElement own = sub == null ? null : sub.Elements("msg").FirstOrDefault(m => (string)m.Attribute("id") == (string)t.Attribute("id"));
                return Head(t) + (own != null ? "|1|" + Flags(own) : "|0|" + Flags(t)) + "|" + Flags(t) + "&";
            })));
        }

        /// <summary>username|n|{msgid|weixin|mobile|email|&amp;}*: replaces the user's own definitions.</summary>
        [Tx(8065)]
        private static Reply Subscribe(Store s, Request r)
        {
            if (s.User(r[1]) == null) return Reply.Fail("用户" + r[1] + "不存在");
            if (r[1] != r.User && !s.Privileges(r.User).StartsWith("Y")) return Reply.Fail("无权修改其他用户的消息订阅");
            var recs = r.After(2).Split('&').Select(x => x.Split('|')).Where(p => p.Length >= 4 && p[0].Length > 0).Take(r.Int(2)).ToList();
            XElement user = new XElement("user", new XAttribute("name", r[1]), recs.Select(p => new XElement("msg", new XAttribute("id", p[0]),
                Channels.Select((c, i) => new XAttribute(c, p[i + 1] == "0" ? "Y" : "N")))));
            XElement old = Subscriber(s, r[1]);
            if (old != null) old.ReplaceWith(user);
            else s.Msgs.Root.Element("subscribes").Add(user);
            return Reply.Ok("", "保存成功");
        }

        /// <summary>sms url|type|encode|mail url|type|encode|</summary>
        [Tx(8067)]
        private static Reply Settings(Store s, Request r)
        {
            return Reply.Ok(string.Concat(Api.Select(a => Store.SafeField((string)s.Settings.Root.Element(a)) + "|")));
        }

        [Tx(8068, Admin = true)]
        private static Reply SaveSettings(Store s, Request r)
        {
            for (int i = 0; i < Api.Length; i++) s.Settings.Root.SetElementValue(Api[i], r[i + 1]);
            return Reply.Ok("", "保存成功");
        }
    }
}
