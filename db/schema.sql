-- The entrustment database that SyndicManage reads and writes (MariaDB); setup.sh loads it.
CREATE TABLE IF NOT EXISTS LsSyndic (
    AduitID VARCHAR(50) NOT NULL PRIMARY KEY,
    ConstituteMan VARCHAR(50),
    WorkItemName VARCHAR(100),
    WorkItemState SMALLINT,
    ApplyDT DATETIME,
    UserID VARCHAR(50)
);

CREATE TABLE IF NOT EXISTS LsSyndicDept (
    ID INT AUTO_INCREMENT PRIMARY KEY,
    AduitID VARCHAR(50),
    DeptName VARCHAR(100)
);

-- An empty or null text, a null date and a negative workitemstate leave their filter out.
DELIMITER //
CREATE OR REPLACE PROCEDURE GetSyndicBy(ConstituteMan VARCHAR(50), WorkItemName VARCHAR(100), workitemstate SMALLINT,
    ApplyDTBegin DATETIME, ApplyDTEnd DATETIME, UserID VARCHAR(50))
SELECT * FROM LsSyndic s
WHERE (IFNULL(ConstituteMan, '') = '' OR s.ConstituteMan LIKE CONCAT('%', ConstituteMan, '%'))
    AND (IFNULL(WorkItemName, '') = '' OR s.WorkItemName LIKE CONCAT('%', WorkItemName, '%'))
    AND (workitemstate < 0 OR s.WorkItemState = workitemstate)
    AND (ApplyDTBegin IS NULL OR s.ApplyDT >= ApplyDTBegin)
    AND (ApplyDTEnd IS NULL OR s.ApplyDT <= ApplyDTEnd)
    AND (IFNULL(UserID, '') = '' OR s.UserID = UserID)//

CREATE OR REPLACE PROCEDURE GetSyndicByInfos(ConstituteMan VARCHAR(50), WorkItemName VARCHAR(100), workitemstate SMALLINT,
    ApplyDTBegin DATETIME, ApplyDTEnd DATETIME, UserID VARCHAR(50))
SELECT s.WorkItemName, COUNT(*) AS ApplyCount FROM LsSyndic s
WHERE (IFNULL(ConstituteMan, '') = '' OR s.ConstituteMan LIKE CONCAT('%', ConstituteMan, '%'))
    AND (IFNULL(WorkItemName, '') = '' OR s.WorkItemName LIKE CONCAT('%', WorkItemName, '%'))
    AND (workitemstate < 0 OR s.WorkItemState = workitemstate)
    AND (ApplyDTBegin IS NULL OR s.ApplyDT >= ApplyDTBegin)
    AND (ApplyDTEnd IS NULL OR s.ApplyDT <= ApplyDTEnd)
    AND (IFNULL(UserID, '') = '' OR s.UserID = UserID)
GROUP BY s.WorkItemName//
DELIMITER ;
