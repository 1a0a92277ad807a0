/*
 * Reads and saves records through stored procedures and table operations on a shared database
 * facade. Two queries pass the same six filter values to different stored procedures, and a third
 * selects rows from "LsSyndicDept" by one ID. The saving method takes a table back from the
 * caller. When the table is named "LsSyndic", its rows are first merged into the table structure
 * the database reports, and the merged table is written. Every method except the structure lookup
 * logs a failure and then rethrows it as an ApplicationException that keeps the original as its
 * inner exception.
 */
using System;
using System.Collections.Generic;
using System.Data;
using ALSALIO.SyndicManage.Interface;
using SmartFrame.Common.Log;
using SmartFrame.DAL;

namespace ALSALIO.SyndicManage.BLL
{
    /// <summary>
    /// Deriving from MarshalByRefObject means callers in another application domain work through a
    /// proxy to this instance rather than a copy.
    /// </summary>
    public class SyndicManage : MarshalByRefObject,ISyndicManage
    {

        #region Fields

        /// <summary>
        /// One logger, created with the instance, is shared by all the error handlers below.
        /// </summary>
        private ILogger _logger = LoggerFactory.GetInstance();

        #endregion

        #region Public Methods

        /// <summary>
        /// 查询委托危险品信息
        /// </summary>
        /// <param name="constituteMan"></param>
        /// <param name="workItemName"></param>
        /// <param name="workState"></param>
        /// <param name="startTime"></param>
        /// <param name="endTime"></param>
        /// <param name="userId"></param>
        /// <returns></returns>
        public DataTable GetSyndicManageBy(string constituteMan, string workItemName, int workState, DateTime? startTime, DateTime? endTime, string userId)
        {
            try
            {
                // The parameter names must match those of the stored procedure, so renaming one
                // here breaks the call.
                List<SmartDbParameter> param = new List<SmartDbParameter>();
                param.Add(new SmartDbParameter("ConstituteMan", DbType.String, constituteMan));
                param.Add(new SmartDbParameter("WorkItemName", DbType.String, workItemName));
                param.Add(new SmartDbParameter("workitemstate", DbType.Int16, workState));
                param.Add(new SmartDbParameter("ApplyDTBegin", DbType.DateTime, startTime));
                param.Add(new SmartDbParameter("ApplyDTEnd", DbType.DateTime, endTime));
                param.Add(new SmartDbParameter("UserID", DbType.String, userId));

                IDbCommandBuilder cmdBld = DbCommandBuilderFactory.GetStoredPrucedureDbCommandBuilder("GetSyndicBy", param);
                DatabaseFacade dbHelper = new DatabaseFacade();
                // Naming the result "LsSyndic" lets a caller edit it and pass it straight to
                // SaveSyndicInfo, whose name check then selects the merge path.
                return dbHelper.GetDataTable(cmdBld, "LsSyndic");
            }
            catch (Exception ex)
            {
                _logger.WriteException(ex);
                // The original exception is passed as the inner exception, so its details are kept
                // alongside the message that points to the log.
                throw new ApplicationException("查询危险品申请信息出错！详细信息请查看日志！", ex);
            }

        }

        public DataTable GetTableStructureByTableName(string tableName)
        {
            // A new facade is created for each call, so no connection state is kept between calls.
            return new DatabaseFacade().GetTableStructure(tableName);
        }

        /// <summary>
        /// 保存委托危险品信息
        /// </summary>
        /// <param name="dt"></param>
        public void SaveSyndicInfo(DataTable dt)
        {
            try
            {
                // The comparison is exact and case-sensitive, so a table named "lssyndic" takes
                // the plain update path instead.
                if (dt.TableName == "LsSyndic")
                {
                    var tableStructureDt = GetTableStructureByTableName("LsSyndic");
                    // Passing false means incoming values replace existing ones.
                    // MissingSchemaAction.Ignore drops any column in dt that the database
                    // structure lacks, so extra client-side columns never reach the update.
                    tableStructureDt.Merge(dt, false, MissingSchemaAction.Ignore);
                    new DatabaseFacade().Update(tableStructureDt);
                }
                else
                {
                    // Tables with any other name are written as given, with no schema alignment.
                    new DatabaseFacade().Update(dt);
                }
            }
            catch (Exception ex)
            {
                _logger.WriteException(ex);
                throw new ApplicationException("保存信息出错！详细信息请查看日志！", ex);
            }
        }
        /// <summary>
        /// 委托危险品统计子报表查询
        /// </summary>
        /// <param name="constituteMan"></param>
        /// <param name="workItemName"></param>
        /// <param name="workState"></param>
        /// <param name="startTime"></param>
        /// <param name="endTime"></param>
        /// <param name="userId"></param>
        /// <returns></returns>
        public DataTable GetSyndicManageByInfos(string constituteMan, string workItemName, int workState, DateTime? startTime, DateTime? endTime, string userId)
        {
            try
            {
                List<SmartDbParameter> param = new List<SmartDbParameter>();
                param.Add(new SmartDbParameter("ConstituteMan", DbType.String, constituteMan));
                param.Add(new SmartDbParameter("WorkItemName", DbType.String, workItemName));
                param.Add(new SmartDbParameter("workitemstate", DbType.Int16, workState));
                param.Add(new SmartDbParameter("ApplyDTBegin", DbType.DateTime, startTime));
                param.Add(new SmartDbParameter("ApplyDTEnd", DbType.DateTime, endTime));
                param.Add(new SmartDbParameter("UserID", DbType.String, userId));

                // Same filters and result table name as GetSyndicManageBy, but a different stored
                // procedure supplies the rows.
                IDbCommandBuilder cmdBld = DbCommandBuilderFactory.GetStoredPrucedureDbCommandBuilder("GetSyndicByInfos", param);
                DatabaseFacade dbHelper = new DatabaseFacade();
                return dbHelper.GetDataTable(cmdBld, "LsSyndic");
            }
            catch (Exception ex)
            {
                _logger.WriteException(ex);
                throw new ApplicationException("查询危险品申请信息出错！详细信息请查看日志！", ex);
            }

        }
        /// <summary>
        /// 按AduitID查询部门信息
        /// </summary>
        /// <param name="aduitID"></param>
        /// <returns></returns>
        public DataTable GetSyndicDeptByAduitID(string aduitID)
        {
            try
            {
                List<SmartDbParameter> param = new List<SmartDbParameter>();
                param.Add(new SmartDbParameter("AduitID", DbType.String, aduitID));
                // AduitID is the only filter, so the result holds every LsSyndicDept row that
                // matches that ID.
                IDbCommandBuilder cmdBld = DbCommandBuilderFactory.GetSelectDbCommandBuilder(null, "LsSyndicDept", param);
                DatabaseFacade dbHelper = new DatabaseFacade();
                return dbHelper.GetDataTable(cmdBld, "LsSyndicDept");
            }
            catch (Exception ex)
            {
                _logger.WriteException(ex);
                throw new ApplicationException("查询危险品申请信息出错！详细信息请查看日志！", ex);
            }

        }
        #endregion
    }
}
