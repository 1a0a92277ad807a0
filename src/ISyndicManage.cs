using System;
using System.Data;

namespace ALSALIO.SyndicManage.Interface
{
    /// <summary>
    /// The service that remoting clients call on the server: queries and saves of the
    /// hazardous-goods entrustment applications.
    /// </summary>
    public interface ISyndicManage
    {
        DataTable GetSyndicManageBy(string constituteMan, string workItemName, int workState, DateTime? startTime, DateTime? endTime, string userId);

        DataTable GetTableStructureByTableName(string tableName);

        void SaveSyndicInfo(DataTable dt);

        DataTable GetSyndicManageByInfos(string constituteMan, string workItemName, int workState, DateTime? startTime, DateTime? endTime, string userId);

        DataTable GetSyndicDeptByAduitID(string aduitID);
    }
}
