// Scheduling-server stand-in: the control configuration (8001) and the control nodes' state (8002, 8010).
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml.Linq;

namespace CIRServer
{
    public static class ConfigTx
    {
        private static readonly Dictionary<int, string> StateDesc = new Dictionary<int, string>
        {
            { 0, "未初始化" }, { 1, "未启用" }, { 2, "未启动" }, { 3, "节点异常" }, { 4, "网络异常" },
            { 5, "版本不兼容" }, { 10, "正在启动" }, { 11, "启动状态" }, { 12, "正在停止" }
        };

        /// <summary>0|ctlconfxml: replaces the configuration; projects keep their parameters, nodes their state.</summary>
        [Tx(8001, Admin = true)]
        private static Reply Save(Store s, Request r)
        {
            XDocument doc;
            try { doc = XDocument.Parse(r.After(1)); }
            catch (System.Xml.XmlException) { return Reply.Fail("控制配置XML格式错误"); }
            if (doc.Root.Name != "taskctl-cir" || !doc.Root.Elements("def-ctlnode").Any())
                return Reply.Fail("控制配置缺少控制节点定义");
            foreach (XElement app in doc.Root.Elements("def-ctlnode").Elements("ctlnode").Elements("def-app").Elements("app").Where(a => a.Element("def-para") == null))
            {
                XElement old = s.AllApps.FirstOrDefault(a => (string)a.Element("name") == (string)app.Element("name"));
                if (old != null && old.Element("def-para") != null) app.Add(new XElement(old.Element("def-para")));
            }
            s.Ctl = doc;
            s.SetStates(2);
            return Reply.Ok("", "保存成功");
        }

        /// <summary>ctlnodeid|flag| (1 start, 2 stop) → state|info|.</summary>
        [Tx(8002, Admin = true)]
        private static Reply StartStop(Store s, Request r)
        {
            XElement node = s.Node(r.Int(1));
            if (node == null) return Reply.Fail("控制节点不存在");
            XElement rela = s.Rela(node);
            string name = (string)node.Element("name");
            if (rela != null && rela.Parent.Name == "em-node") return Reply.Fail("EM节点不能被操作!");
            if ((string)node.Element("enable") == "N") return Reply.Fail("控制节点[" + name + "]未启用");
            if (r.Int(2) != 1 && r.Int(2) != 2) return Reply.Fail("操作标志错误");
            int state = r.Int(2) == 1 ? 11 : 2;
            s.States[r.Int(1)] = state;
            return Reply.Ok(state + "|控制节点[" + name + "]" + (state == 11 ? "已启动" : "已停止") + "|");
        }

        private static int Id(Store s, XElement rela)
        {
            XElement n = rela == null ? null : s.NodeByName(rela.Value);
            return n == null ? 0 : (int)n.Element("id");
        }

        /// <summary>n||||{id|svrid|type|name|desc|ip|port|runmaxnum|plugmaxnum|errdelay|msgcommlog|msgscancel|logsavedays|vjobflag|vjobrtime|
        /// lastnode|nextnode|state|currrunnum|maxvirresval|currvirresval|cpu|disk|statedesc&amp;}*</summary>
        [Tx(8010)]
        private static Reply NodeInfo(Store s, Request r)
        {
            StringBuilder b = new StringBuilder();
            foreach (XElement n in s.Nodes)
            {
                XElement rela = s.Rela(n);
                XElement up = rela == null ? null : rela.Parent.Parent.Element("name");
                XElement down = rela == null ? null : rela.Parent.Elements().Where(e => e.Name != "name").Elements("name").FirstOrDefault();
                XElement srv = rela == null ? null : rela.Parent.AncestorsAndSelf("srv-node").Elements("name").FirstOrDefault();
                int id = (int)n.Element("id"), st;
                s.States.TryGetValue(id, out st);
                string[] f =
                {
                    id.ToString(), Id(s, srv).ToString(), rela == null ? "" : rela.Parent.Name.LocalName, (string)n.Element("name"), (string)n.Element("desc"),
                    (string)n.Element("ip"), (string)n.Element("port"), (string)n.Element("runmaxnum"), (string)n.Element("plugmaxnum"), (string)n.Element("errdelay"),
                    (string)n.Element("msgcommlog"), (string)n.Element("msgscancel"), (string)n.Element("logsavedays"), (string)n.Element("vjobflag"), (string)n.Element("vjobrtime"),
                    Id(s, up).ToString(), Id(s, down).ToString(), st.ToString(), "0", (string)n.Element("maxvirresval"), "0", "0", "0", StateDesc[st]
                };
                b.Append(string.Join("|", f.Select(Store.SafeField))).Append('&');
            }
            return Reply.Ok(s.Nodes.Count() + "||||" + b);
        }
    }
}
