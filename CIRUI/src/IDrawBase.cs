using System;

namespace CIRUI
{
    /// <summary>
    /// A drawn flow diagram; callers must Dispose it to release what it holds.
    /// </summary>
    public interface IDrawBase:IDisposable
    {
        /// <summary>
        /// 绘制流程图
        /// </summary>
        void Draw();
      
        /// <summary>
        /// 任务单元双击事件
        /// </summary>
        event EventHandler JobDubClik;
        /// <summary>
        /// 是否显示描述
        /// </summary>
        bool  IsShowDescriptionToName{get;set;}
        /// <summary>
        /// 任务单元拖拽事件
        /// </summary>
        event EventHandler<JobDropEventArgs> JobDropped;
        /// <summary>
        /// 选择的绘图任务单元
        /// </summary>
        IDrawNodeBase MCurrSelectedDrawJob{get ;}

        /// <summary>
        /// Write-only switch; there is no getter to read the current animation state.
        /// </summary>
        bool IsStartAnimation { set; }

        /// <summary>
        /// Whether lineage links are shown in the diagram.
        /// </summary>
        bool IsShowLineage { get; set; }
    }
}
