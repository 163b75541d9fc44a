/*
 * Loads batch job rows and relation rows from two text-line arrays, then converts the jobs of each
 * module into an XML string and keeps the results keyed by module. The constructor parses
 * everything up front through loadData, so run only groups the parsed jobs and relations by module
 * and hands each group to an ImportToExm instance. Progress text collects in the shared Reports
 * builder, and each AddReport call raises PropertyChanged("Reports"). Setting IsCancel makes the
 * next AddReport throw, which is how a running import stops.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.ComponentModel;

namespace Designer.UI.DialogWindow.ImportJob {
    public class BatchImport : INotifyPropertyChanged, IDisposable {
        public StringBuilder Reports = new StringBuilder();
        private Dictionary<string, string> xmlList;
        public Boolean IsCancel { get; set; }
        public Boolean IsBusy { get; set; }

        private string[] buffRela;
        private string[] buffInfo;
        List<BatchJobRela> AllJobRelas;
        List<BatchJobInfo> AllJobInfos;

        public event PropertyChangedEventHandler PropertyChanged;
        private void NotifyPropertyChanged(string property) {
            if (null != PropertyChanged) {
                this.PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(property));
            }
        }

        /// <summary>
        /// Cancellation is checked here, so any report made after IsCancel is set throws instead of
        /// logging. An empty or null message clears the whole log instead of appending.
        /// </summary>
        private void AddReport(string message) {
            if (IsCancel) {
                throw new FensaNia.CIRException("转换操作已中断！");
            }
            if (!string.IsNullOrEmpty(message)) {
                Reports.AppendLine(string.Format("[{0}] {1}", DateTime.Now.ToString("HH:mm:ss.fff"), message));
            }
            else {
                Reports.Clear();
            }
            if (null != PropertyChanged) {
                this.PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs("Reports"));
            }
        }

        /// <summary>
        /// Both arrays must be non-null because Distinct is called on them. Distinct keeps the
        /// first occurrence in order, so the header row stays at index 0 for loadData.
        /// </summary>
        public BatchImport(string[] buffInfo,string[] buffRela) {
            this.xmlList = new Dictionary<string, string>();
            this.buffInfo = buffInfo.Distinct().ToArray();
            this.buffRela = buffRela.Distinct().ToArray();
            loadData();
        }

        /// <summary>
        /// The message is added before IsCancel is set, so it is logged rather than throwing.
        /// </summary>
        public bool cancel() {
            AddReport("正在退出，请稍候...");
            this.IsCancel = true;
            return true;
        }

        /// <summary>
        /// Each distinct module is imported once: its jobs and its non-outward relations go to a
        /// new ImportToExm, which shares this object's Reports builder, and the resulting XmlString
        /// is stored under the module name. The cancel flag is checked between modules only.
        /// </summary>
        public void run() {
            IsBusy = true;
            try {
                foreach (string module in this.AllJobInfos.Select(c => c.Module).Distinct()) {
                    if (IsCancel) break;
                    List<BatchJobInfo> infos = this.AllJobInfos.FindAll(c => c.Module == module);
                    if (infos == null || infos.Count == 0) continue;

                    List<BatchJobRela> relas = this.AllJobRelas.FindAll(c => c.SelfModule == module && !c.IsOutRela);
                    if (relas == null) relas = new List<BatchJobRela>();

                    ImportToExm imp = new ImportToExm(infos, relas, module, Reports);
                    imp.run();
                    this.xmlList.Add(module, imp.XmlString);
                }
            }
            catch(Exception ex) {
                AddReport("计算失败！" + ex.Message);
            }
            finally {
                IsBusy = false;
            }

        }

        public Dictionary<string, string> GetXmlList() {
            return this.xmlList;
        }

        /// <summary>
        /// Relations are parsed before jobs so each job can pick up its outward relations while it
        /// is created. Index 0 of both arrays is a header and is skipped as data.
        /// </summary>
        private void loadData() {
            AllJobRelas = new List<BatchJobRela>();
            AllJobInfos = new List<BatchJobInfo>();
            if (buffRela != null&&buffRela.Length>1) {
                for (int i = 1; i < buffRela.Length; i++) {
                    // A row such as "a,b,c,d" becomes BatchJobRela("a","b","c","d"). Rows with
                    // fewer than 4 fields or a blank second or fourth field are dropped.
                    string[] parts = buffRela[i].Split( new[] { "," },System.StringSplitOptions.None);
                    if (parts == null || parts.Length < 4||string.IsNullOrWhiteSpace(parts[1])||string.IsNullOrWhiteSpace(parts[3])) continue;
                    AllJobRelas.Add(new BatchJobRela(parts[0], parts[1], parts[2], parts[3]));
                }
            }

            if (buffInfo != null) {
                if (buffInfo.Length > 1) {
                    // The header row is handed to BatchJobInfo before any data row is parsed.
                    BatchJobInfo.CreateAttributs(buffInfo[0]);
                    for (int i = 1; i < buffInfo.Length; i++) {
                        BatchJobInfo job = new BatchJobInfo(buffInfo[i],false);
                        // Rows that yield a blank job Name are skipped.
                        if (!string.IsNullOrWhiteSpace(job.Name)) {
                            AllJobInfos.Add(job);
                            // Outward relations whose SelfModule and Self match this job's module
                            // and name are attached to the job.
                            List<BatchJobRela> rel = AllJobRelas.FindAll(c => c.IsOutRela && c.SelfModule == job.Module && c.Self == job.Name);
                            if (rel != null) {
                                rel.ForEach(c => job.AddDoneRela(c));
                            }
                        }
                    }
                }
            }
        }
        #region IDisposable Support
        private bool disposedValue = false; // 要检测冗余调用


        /// <summary>
        /// Only marks the object as disposed; there is nothing else to release.
        /// </summary>
        protected virtual void Dispose(bool disposing) {
            if (!disposedValue) {

                disposedValue = true;
            }
        }

        // 添加此代码以正确实现可处置模式。
        public void Dispose() {
            // 请勿更改此代码。将清理代码放入以上 Dispose(bool disposing) 中。
            Dispose(true);
        }
        #endregion
    }
}
