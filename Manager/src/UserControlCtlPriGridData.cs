/*
 * Exposes a CData_Flow object and a set of boolean flags as bindable properties for a data grid,
 * implementing INotifyPropertyChanged so bound views refresh when a flag is written. Each flag
 * property stores its value in a private field and then raises PropertyChanged with its own name
 * through NotifyPropertyChange. Desc is not stored: it is computed from the wrapped object on
 * every read. The wrapped object is assigned through Tcc, which raises no notification.
 */
using ZalteVex;
using System;
using System.ComponentModel;

namespace Manager
{
    public class UserControlCtlPriGridData : INotifyPropertyChanged
    {
        /// <summary>
        /// Backing field for Tcc. It is null until Tcc is assigned, and Desc checks for that null
        /// before reading from it.
        /// </summary>
        CData_Flow tcc;
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Raises PropertyChanged only when at least one handler is attached. Without the null
        /// check, raising the event with no subscribers would throw a NullReferenceException. The
        /// string argument must match the public property name exactly, or listeners looking for
        /// that name will not refresh.
        /// </summary>
        private void NotifyPropertyChange(string property)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(property));
            }
        }

        public string Desc
        {
            get
            {
                // Returns the placeholder text "未设置" when either no flow object is set or its Desc
                // is null or empty; otherwise it returns tcc.Desc unchanged. For example, with tcc
                // null the result is "未设置", and with tcc.Desc "A1" it is "A1". Because the value
                // is read-only and computed, no event is raised for it here.
                return (tcc == null||String.IsNullOrEmpty(tcc.Desc)) ? "未设置" : tcc.Desc;
            }
        }

	    bool dis_tcc_STARTTCC;
        /// <summary>
        /// Each flag setter stores the value and raises the event on every assignment, even when
        /// the new value equals the old one. Listeners therefore see every write, not just actual
        /// changes.
        /// </summary>
        public bool Dis_tcc_STARTTCC
        {
            get
            {
                return this.dis_tcc_STARTTCC;
            }
            set
            {
                this.dis_tcc_STARTTCC = value;
                // The name passed here is a literal string, so renaming the property without also
                // changing this string stops bound views from updating.
                NotifyPropertyChange("Dis_tcc_STARTTCC");
            }

        }
	    bool dis_tcc_KILLTCC;
        public bool Dis_tcc_KILLTCC
        {
            get
            {
                return this.dis_tcc_KILLTCC;
            }
            set
            {
                this.dis_tcc_KILLTCC = value;
                NotifyPropertyChange("Dis_tcc_KILLTCC");
            }

        }
	    bool dis_tcc_PAUSE;
        public bool Dis_tcc_PAUSE
        {
            get
            {
                return this.dis_tcc_PAUSE;
            }
            set
            {
                this.dis_tcc_PAUSE = value;
                NotifyPropertyChange("Dis_tcc_PAUSE");
            }

        }
	    bool dis_tcc_UNPAUSE;
        public bool Dis_tcc_UNPAUSE
        {
            get
            {
                return this.dis_tcc_UNPAUSE;
            }
            set
            {
                this.dis_tcc_UNPAUSE = value;
                NotifyPropertyChange("Dis_tcc_UNPAUSE");
            }

        }
	    bool dis_tcc_STOPTCC;
        public bool Dis_tcc_STOPTCC
        {
            get
            {
                return this.dis_tcc_STOPTCC;
            }
            set
            {
                this.dis_tcc_STOPTCC = value;
                NotifyPropertyChange("Dis_tcc_STOPTCC");
            }

        }
	    bool dis_tcc_LOAD;
        public bool Dis_tcc_LOAD
        {
            get
            {
                return this.dis_tcc_LOAD;
            }
            set
            {
                this.dis_tcc_LOAD = value;
                NotifyPropertyChange("Dis_tcc_LOAD");
            }

        }
	    bool dis_tcc_RESET;
        public bool Dis_tcc_RESET
        {
            get
            {
                return this.dis_tcc_RESET;
            }
            set
            {
                this.dis_tcc_RESET = value;
                NotifyPropertyChange("Dis_tcc_RESET");
            }

        }

	    /// <summary>
	    /// This flag and those after it follow the same store-then-notify pattern as the flags
	    /// above. Each one passes its own property name to NotifyPropertyChange.
	    /// </summary>
	    bool dis_job_FORCEOK;
        public bool Dis_job_FORCEOK
        {
            get
            {
                return this.dis_job_FORCEOK;
            }
            set
            {
                this.dis_job_FORCEOK = value;
                NotifyPropertyChange("Dis_job_FORCEOK");
            }

        }
	    bool dis_job_LOCK;
        public bool Dis_job_LOCK
        {
            get
            {
                return this.dis_job_LOCK;
            }
            set
            {
                this.dis_job_LOCK = value;
                NotifyPropertyChange("Dis_job_LOCK");
            }

        }
	    bool dis_job_FREE;
        public bool Dis_job_FREE
        {
            get
            {
                return this.dis_job_FREE;
            }
            set
            {
                this.dis_job_FREE = value;
                NotifyPropertyChange("Dis_job_FREE");
            }

        }
	    bool dis_job_DSBJOB;
        public bool Dis_job_DSBJOB
        {
            get
            {
                return this.dis_job_DSBJOB;
            }
            set
            {
                this.dis_job_DSBJOB = value;
                NotifyPropertyChange("Dis_job_DSBJOB");
            }

        }
	    bool dis_job_ENBJOB;
        public bool Dis_job_ENBJOB
        {
            get
            {
                return this.dis_job_ENBJOB;
            }
            set
            {
                this.dis_job_ENBJOB = value;
                NotifyPropertyChange("Dis_job_ENBJOB");
            }

        }
	    bool dis_job_DSBJP;
        public bool Dis_job_DSBJP
        {
            get
            {
                return this.dis_job_DSBJP;
            }
            set
            {
                this.dis_job_DSBJP = value;
                NotifyPropertyChange("Dis_job_DSBJP");
            }

        }
	    bool dis_job_ENBJP;
        public bool Dis_job_ENBJP
        {
            get
            {
                return this.dis_job_ENBJP;
            }
            set
            {
                this.dis_job_ENBJP = value;
                NotifyPropertyChange("Dis_job_ENBJP");
            }

        }
	    bool dis_job_RUNJOB;
        public bool Dis_job_RUNJOB
        {
            get
            {
                return this.dis_job_RUNJOB;
            }
            set
            {
                this.dis_job_RUNJOB = value;
                NotifyPropertyChange("Dis_job_RUNJOB");
            }

        }
	    bool dis_job_STOPJOB;
        public bool Dis_job_STOPJOB
        {
            get
            {
                return this.dis_job_STOPJOB;
            }
            set
            {
                this.dis_job_STOPJOB = value;
                NotifyPropertyChange("Dis_job_STOPJOB");
            }

        }
	    bool dis_job_BREAKCYCLE;
	    /// <summary>
	    /// This is the last flag. Like the others, it only holds the value and raises the event;
	    /// nothing in this class reads these flags.
	    /// </summary>
	    public bool Dis_job_BREAKCYCLE
        {
            get
            {
                return this.dis_job_BREAKCYCLE;
            }
            set
            {
                this.dis_job_BREAKCYCLE = value;
                NotifyPropertyChange("Dis_job_BREAKCYCLE");
            }

        }

        /// <summary>
        /// Replaces the wrapped flow object without raising PropertyChanged, for neither Tcc nor
        /// Desc. Views bound to Desc show the new description only once they read the property
        /// again.
        /// </summary>
        public ZalteVex.CData_Flow Tcc
        {
            get
            {
                return tcc;
            }
            set
            {
                tcc = value;
            }
        }

    }
}
