/*
 * A control-node tile for the node relation graph: a 32×32 icon, the node name and a state line
 * stacked vertically, with name, IP and port in the tooltip. The constructor builds the layout
 * once and then calls SetCltNodeState. Nothing here watches the node, so SetCltNodeState must be
 * called again to show a changed State or type.
 */
using System.Windows;
using System.Windows.Controls;
using CIRResources;
using FensaNia;
using ZalteVex;

namespace CIRUI
{
    /// <summary>
    /// 节点关系图上的一个控制节点：节点图标（未启动时为灰色图标）、名称与状态
    /// </summary>
    public class AppCtlNodeButton : UserControlButtonBase
    {
        private readonly Image mImage = new Image() { Width = 32, Height = 32 };
        private readonly TextBlock mState = new TextBlock() { HorizontalAlignment = HorizontalAlignment.Center, FontSize = 11 };

        public AppCtlNodeButton(CData_CtlNode ctlNode)
        {
            CtlNode = ctlNode;
            StackPanel panel = new StackPanel() { VerticalAlignment = VerticalAlignment.Center };
            panel.Children.Add(mImage);
            panel.Children.Add(new TextBlock() { Text = ctlNode.Name, HorizontalAlignment = HorizontalAlignment.Center, TextTrimming = TextTrimming.CharacterEllipsis });
            panel.Children.Add(mState);
            Child = panel;
            ToolTip = string.Format("{0}  {1}:{2}", ctlNode.Name, ctlNode.IP, ctlNode.Port);
            SetCltNodeState();
        }

        public CData_CtlNode CtlNode { get; private set; }

        /// <summary>
        /// 按节点类型与当前状态显示图标和状态文字
        /// </summary>
        public void SetCltNodeState()
        {
            // Only cnsRun counts as running; every other state selects the Dis icon.
            bool run = CtlNode.State == ECtlNodeState.cnsRun;
            ECtlNode icon;
            switch (CtlNode.CtlNodeType)
            {
                // EM nodes use the same icon whatever their state.
                case ECtlNodeType.cntEM:
                    icon = ECtlNode.EM;
                    break;
                case ECtlNodeType.cntServer:
                    icon = run ? ECtlNode.Server : ECtlNode.ServerDis;
                    break;
                case ECtlNodeType.cntMAgent:
                    icon = run ? ECtlNode.MAgent : ECtlNode.MAgentDis;
                    break;
                // Any type not matched above, not only an SAgent type, is drawn as an SAgent.
                default:
                    icon = run ? ECtlNode.SAgent : ECtlNode.SAgentDis;
                    break;
            }
            // Only the Source is taken; the Image returned by ImageManager is discarded, so mImage
            // keeps its fixed 32×32 size.
            mImage.Source = CIRResources.SImageManager.ImageManager.CtlNodePicture(icon).Source;
            mState.Text = CtlNode.State.GetDescription();
        }
    }
}
