/*
 * Runs SyndicManage's queries, per-item statistics, table-structure lookup and saves against the
 * database, plus two calls over remoting. Each test instance gets a fresh GUID tag, used as the
 * second column's value and as the AduitID prefix, so filtering by the tag keeps other tests' and
 * earlier runs' rows out of the results. Most tests seed three rows with SaveApplications and
 * compare results as sorted, comma-joined strings, so the database's row order never matters.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Runtime.Remoting;
using ALSALIO.SyndicManage.BLL;
using ALSALIO.SyndicManage.Interface;
using Xunit;

namespace SyndicManageTests
{
    /// <summary>
    /// The jobs of SyndicManage against the database of setup.sh; each test saves rows of its own.
    /// </summary>
    public class SyndicManageTests
    {
        private readonly SyndicManage _service = new SyndicManage();
        /// <summary>
        /// Format "N" gives 32 hex digits without hyphens; suffixes "1" to "4" then make per-test
        /// unique keys.
        /// </summary>
        private readonly string _tag = Guid.NewGuid().ToString("N");
        private static readonly DateTime Day = new DateTime(2026, 3, 1);

        private void SaveApplications()
        {
            var dt = _service.GetTableStructureByTableName("LsSyndic");
            // Values are positional and follow the column order of the fetched structure: rows 1
            // and 2 are item A with state 1, row 3 is item B with state 2, on three consecutive
            // days.
            dt.Rows.Add(_tag + "1", _tag, "A", 1, Day, "u1");
            dt.Rows.Add(_tag + "2", _tag, "A", 1, Day.AddDays(1), "u1");
            dt.Rows.Add(_tag + "3", _tag, "B", 2, Day.AddDays(2), "u1");
            _service.SaveSyndicInfo(dt);
        }

        private static string Values(DataTable dt, string column)
        {
            // Ordinal sorting fixes the order regardless of culture, which the expected strings
            // rely on.
            return string.Join(",", dt.Rows.Cast<DataRow>().Select(r => r[column].ToString()).OrderBy(s => s, StringComparer.Ordinal));
        }

        [Fact]
        public void QueryFiltersApplications()
        {
            SaveApplications();
            // State 1 from Day onward expects rows 1 and 2; row 3 is dropped by its state 2.
            Assert.Equal(_tag + "1," + _tag + "2", Values(_service.GetSyndicManageBy(_tag, "", 1, Day, null, "u1"), "AduitID"));
            // Item A inside Day+1 to Day+2 expects only row 2: row 1 falls before the start and
            // row 3 is item B.
            Assert.Equal(_tag + "2", Values(_service.GetSyndicManageBy(_tag, "A", -1, Day.AddDays(1), Day.AddDays(2), null), "AduitID"));
        }

        [Fact]
        public void StatisticsCountApplicationsByItem()
        {
            SaveApplications();
            // Counts per item are expected as 1 for B and 2 for A.
            Assert.Equal("1,2", Values(_service.GetSyndicManageByInfos(_tag, null, -1, null, null, null), "ApplyCount"));
        }

        [Fact]
        public void DepartmentsAreSavedAndFoundByAduitID()
        {
            var dt = _service.GetTableStructureByTableName("LsSyndicDept");
            dt.Rows.Add(null, _tag, "安全部");
            dt.Rows.Add(null, _tag, "仓储部");
            // This row's AduitID differs from the tag, so the lookup must leave it out.
            dt.Rows.Add(null, _tag + "x", "运输部");
            _service.SaveSyndicInfo(dt);
            Assert.Equal("仓储部,安全部", Values(_service.GetSyndicDeptByAduitID(_tag), "DeptName"));
        }

        [Fact]
        public void TableStructureHasColumnsAndKey()
        {
            var dt = _service.GetTableStructureByTableName("LsSyndic");
            // Checks that the structure keeps the database's column types and primary key.
            Assert.Equal(typeof(short), dt.Columns["WorkItemState"].DataType);
            Assert.Equal("AduitID", dt.PrimaryKey.Single().ColumnName);
        }

        [Fact]
        public void SaveAddsAndChangesRowsAndDropsUnknownColumns()
        {
            SaveApplications();
            var dt = _service.GetSyndicManageBy(_tag, "B", -1, null, null, null);
            dt.Columns.Add("NotInTable");
            dt.Rows[0]["WorkItemName"] = "C";
            // Saving should update row 3 to item C and insert row 4, ignoring the extra column.
            dt.Rows.Add(_tag + "4", _tag, "C", 3, Day, "u2", "dropped");
            _service.SaveSyndicInfo(dt);
            Assert.Equal(_tag + "3," + _tag + "4", Values(_service.GetSyndicManageBy(_tag, "C", -1, null, null, null), "AduitID"));
        }

        [Fact]
        public void RefusedSaveIsLoggedAndWrapped()
        {
            SaveApplications();
            var dt = _service.GetTableStructureByTableName("LsSyndic");
            // Reusing the already saved key _tag + "1" makes the insert fail.
            dt.Rows.Add(_tag + "1", "", "", 0, Day, "");
            var ex = Assert.Throws<ApplicationException>(() => _service.SaveSyndicInfo(dt));
            Assert.Contains(_tag + "1", ex.InnerException.Message);
            Assert.Contains(ex.InnerException.Message, File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "error.log")));
        }

        [Fact]
        public void RemotingClientCallsTheConfiguredService()
        {
            RemotingConfiguration.Configure(AppDomain.CurrentDomain.SetupInformation.ConfigurationFile, false);
            // Expects a server already serving SyndicManage at this URL.
            var client = (ISyndicManage)Activator.GetObject(typeof(ISyndicManage), "tcp://localhost:8085/SyndicManage");
            Assert.Equal("LsSyndicDept", client.GetSyndicDeptByAduitID(_tag).TableName);
            var dt = new DataTable("NoSuchTable");
            dt.Rows.Add(dt.NewRow());
            // An unknown table makes the server's save fail, and the client should receive an
            // ApplicationException.
            Assert.Throws<ApplicationException>(() => client.SaveSyndicInfo(dt));
        }
    }
}
