/*
 * Prepares one local chart, identified by its local PRID, for upload and reports progress while
 * the upload runs. The constructor builds a MobileDataSet, validates it, lists its image tables,
 * measures the upload size and reads the UTC offset. LoadNextImageTableIntoUploader steps through
 * the image tables one at a time, and GetImageDataSet returns a copy of the table it loaded.
 * RunProgressBar blocks its thread until uploadComplete is set or uploadError becomes non-empty,
 * so another thread must set one of them. SetSpeedEstimate should be called first, because the
 * step size depends on estimatedSpeed.
 */
using System;
using System.Data;
using System.Data.SqlServerCe;
using System.Configuration;
using System.IO;
using System.Threading;

namespace meldaRel
{
    public class UploadHandler
    {
        private MobileDataSet mobileDS;
        private String[] PRimageTables = null;
        /// <summary>
        /// Only ever increases, so each image table is checked once per handler.
        /// </summary>
        private int currentImageTableIndex = 0;
        private SqlCeConnection ceConn = null;
        private DataTable imageTable = null;
        private ulong currentPRID = 0;
        private double estimatedSpeed = 0;
        private double uploadSize = 0;
        private double progressStep = 0;
        public ulong webPRID = 0; 
        public String UTCOffset = null;
        public String uploadError = "";
        public bool uploadComplete = false;
        public double currentStatus = 0;

        public UploadHandler(ulong localprid, SqlCeConnection conn)
        {
            ceConn = conn;
            currentPRID = localprid;
            uploadComplete = false;
            currentStatus = 0;
            mobileDS = new MobileDataSet(localprid, ceConn);

            mobileDS.ValidateChart();

            PRimageTables = mobileDS.GetImageTables();
            SetUploadSize(GetDataSet());
            UTCOffset = mobileDS.GetUTCOffset();
        }

        public DataSet GetDataSet()
        {
            return mobileDS.GetDataSet();
        }

        /// <summary>
        /// imageTable is null until LoadNextImageTableIntoUploader has run one iteration. The copy
        /// keeps callers from changing the loaded table.
        /// </summary>
        public DataSet GetImageDataSet()
        {
            DataSet localDS = new DataSet();
            localDS.Tables.Add(imageTable.Copy());
            return localDS;
        }

        public ulong GetCurrentPRID()
        {
            return currentPRID;
        }
         
        /// <summary>
        /// Any exception during disposal is ignored.
        /// </summary>
        public void Dispose()
        {
            try
            {
                imageTable.Dispose();
                mobileDS.Dispose();
            }
            catch { }
        }

        /// <summary>
        /// Loads tables in order until one has rows for currentPRID. With tables [A, B, C], where A
        /// is empty and B has rows, it loads B and leaves the index at 2. It returns false once
        /// every table has been checked.
        /// </summary>
        public bool LoadNextImageTableIntoUploader()
        {
            bool tableLoaded = false;
    
            while (!tableLoaded && currentImageTableIndex < PRimageTables.Length)
            {
                String currentTable = PRimageTables[currentImageTableIndex];
                LogUpload(null, "Checking Image Table: " + currentTable + " Current PRID: " + currentPRID);
                imageTable = new DataTable(currentTable);

                getTable(currentTable, currentPRID, "R");

                if (imageTable.Rows.Count > 0)
                    tableLoaded = true;

                currentImageTableIndex++;
            }

            return tableLoaded;

        }

        /// <summary>
        /// Fills the imageTable field rather than returning a table. tType "R" with id 15 gives
        /// "WHERE pRid=15". The optional comma-separated columns are removed after the fill, and a
        /// column name that does not exist throws and is rewrapped.
        /// </summary>
        private void getTable(String tableName, ulong id, String tType, String removeCols = "")
        {
            using (SqlCeDataAdapter da = new SqlCeDataAdapter("SELECT * FROM " + tableName + " WHERE p" + tType + "id=" + id.ToString(), ceConn))
            {
                try
                {
                 da.Fill(imageTable);
                 if (!string.IsNullOrEmpty(removeCols))
                 {
                     String[] cols = removeCols.Split(',');
                     foreach (String col in cols)
                     {
                         imageTable.Columns.Remove(col);
                     }
                 }
                }
                catch (Exception ex)
                {
                    throw new ComCommunicationsException(ex.Message + " Table: " + tableName + ". ID: " + id.ToString());
                }
            }
            
            return;
        }

        /// <summary>
        /// Writes only when AppSettings LogUpload is "1". It appends to UploadLog.txt relative to
        /// the working directory, and write failures are ignored.
        /// </summary>
        public void LogUpload(Exception ex, String addlMessage = "")
        {
            if (ConfigurationManager.AppSettings["LogUpload"] != null && ConfigurationManager.AppSettings["LogUpload"] == "1")
            {
                string message = "";
                    message = DateTime.Now + ": ";
                if (ex != null)
                    message = message + ex + Environment.NewLine;
                if (!addlMessage.Equals(""))
                    message = message + addlMessage + Environment.NewLine;

                try
                {
                    TextWriter tw = TextWriter.Synchronized(new StreamWriter(@"UploadLog.txt", true));
                    tw.Write(message);
                    tw.Close();
                    tw.Dispose();
                }
                catch { }

            }

            return;
        }

        /// <summary>
        /// Worst-case seconds are size/speed + 2, and the step is floor(100 / worst-case × tick
        /// seconds). For size 50000 and speed 10000 that is 7 s, so a 1000 ms tick gives 14. Ticks
        /// under 1000 ms, or a speed of 0, give a step of 0.
        /// </summary>
        public void CalculateStep(int elapsedMilliseconds)
        {
            int totalSeconds = elapsedMilliseconds / 1000;
            double totalWorstCaseTime = ((uploadSize / estimatedSpeed) + 2);
            progressStep = Math.Floor(100 / totalWorstCaseTime * totalSeconds);
            LogUpload(null, "Step: " + progressStep + " Est totalSeconds: " + totalWorstCaseTime + "Size: " + uploadSize + " Speed: " + estimatedSpeed);
        }

        public void UpdateProgress()
        {
            currentStatus = currentStatus + progressStep;
        }

        /// <summary>
        /// Returns 0 when the lookup fails: a missing row or a null value makes the conversion
        /// throw, and the catch leaves newID unchanged.
        /// </summary>
        public ulong GetWebPRID(String localprid)
        {
            ulong newID = 0;
            if (ceConn.State == ConnectionState.Closed)
                ceConn.Open();

            using (SqlCeCommand cmdMax = new SqlCeCommand("SELECT evteZa_PRID FROM pr_main WHERE PRID = @localprid", ceConn))
            {
                cmdMax.Parameters.AddWithValue("@localprid", (object)localprid ?? DBNull.Value);
                try
                {
                    newID = Convert.ToUInt64(cmdMax.ExecuteScalar().ToString());
                }
                catch { }
            }
            return newID;

        }

        public void SetWebPRID(String newprid, ulong localprid)
        {
            // Parsed first, so a non-numeric value throws before pr_main is updated.
            webPRID = Convert.ToUInt64(newprid);
            if (ceConn.State == ConnectionState.Closed)
                ceConn.Open();

            using (SqlCeCommand cmdMax = new SqlCeCommand("UPDATE pr_main SET evteZa_PRID = " + newprid + " WHERE PRID = " + localprid, ceConn))
            {
                cmdMax.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Appends. Any non-empty text stops the RunProgressBar loop.
        /// </summary>
        public void SetUploadError(String message)
        {
            uploadError = uploadError + message;
        }

        public void SetSpeedEstimate(double speed)
        {
            estimatedSpeed = speed;
        }

        public double GetUploadSize()
        {
            return uploadSize;
        }

        /// <summary>
        /// The byte count of the DataSet's XML in the system default encoding. CalculateStep uses
        /// it as the upload size.
        /// </summary>
        public void SetUploadSize(DataSet ds)
        {
            System.IO.StringWriter writer = new System.IO.StringWriter();
            ds.WriteXml(writer);
            uploadSize = System.Text.Encoding.Default.GetByteCount(writer.ToString());
            writer.Close();
            writer.Dispose();

        }

        /// <summary>
        /// Adds one step per tick and reports progress. With a step of 14, it shows 14, 28 and so
        /// on up to 98; the next step reaches 112, which is clamped to 99 with a "Finishing"
        /// message. From then on it only logs that it is waiting.
        /// </summary>
        public void RunProgressBar(int sleepTimer, String name)
        {
            currentStatus = 0;
            uploadComplete = false;

            CalculateStep(sleepTimer);


            LogUpload(null, "Start Progress");
            while (!uploadComplete && uploadError.Equals(""))
            {
                if (currentStatus < 99)
                {
                    UpdateProgress();

                    if (currentStatus > 100)
                    {
                        currentStatus = 99;
                        meldaRel.Communications.OnChartUploadProgress(Convert.ToInt32(currentStatus), "Finishing " + name + " Upload");
                    }
                    else
                    {
                        meldaRel.Communications.OnChartUploadProgress(Convert.ToInt32(currentStatus), "Uploading " + name);
                    }
                    LogUpload(null, currentStatus.ToString());

                }
                else
                    LogUpload(null, "Waiting for Thread to Complete");

                DateTime dtSleep = DateTime.Now.Add(new TimeSpan(0, 0, 0, 0, sleepTimer));

                // A busy-wait that spins the thread for sleepTimer milliseconds between ticks.
                while (DateTime.Now < dtSleep) { }
            }
            LogUpload(null, "Received Stop");
        }

    }

}
