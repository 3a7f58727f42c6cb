-- MetadataLib's tables (SQL Server); SQL Server's stand-in (stubs/SqlServerStandIn) builds its database from this script too.
CREATE TABLE DepartmentInfo (
    DeptCode nvarchar(50) NOT NULL PRIMARY KEY,
    DeptName nvarchar(100) NULL,
    Leader nvarchar(50) NULL,
    AsistLeader nvarchar(50) NULL,
    DeptAdminID nvarchar(50) NULL,
    OfficeTel nvarchar(50) NULL,
    Address nvarchar(200) NULL,
    EMail nvarchar(100) NULL,
    MemberNum int NULL
);
CREATE TABLE 矿井信息表 (
    MineCode nvarchar(50) NOT NULL PRIMARY KEY,
    MineName nvarchar(100) NULL,
    GroupCode nvarchar(50) NULL,
    Address nvarchar(200) NULL,
    Juridicaler nvarchar(50) NULL,
    Linkman nvarchar(50) NULL,
    Telephone nvarchar(50) NULL,
    PostCode nvarchar(20) NULL,
    Remark nvarchar(200) NULL,
    RegisterID nvarchar(50) NULL,
    RegisterDate datetime NULL
);
CREATE TABLE CoalSeamInfo (
    CoalSeamCode nvarchar(50) NOT NULL PRIMARY KEY,
    RegionCode nvarchar(50) NULL,
    GroupCode nvarchar(50) NULL,
    MineCode nvarchar(50) NULL,
    CoalSeamName nvarchar(100) NULL,
    FeatureDsName nvarchar(100) NULL
);
CREATE TABLE UsersInfo (
    LoginID nvarchar(50) NOT NULL PRIMARY KEY,
    LoginName nvarchar(50) NULL,
    UserType smallint NULL,
    GroupID nvarchar(50) NULL,
    EmployeeCode nvarchar(50) NULL,
    Name nvarchar(50) NULL,
    Password nvarchar(200) NULL,
    EMail nvarchar(100) NULL,
    Telephone nvarchar(50) NULL,
    IsUse int NULL,
    DeptCode nvarchar(50) NULL,
    RegistDate datetime NULL,
    UseToDate datetime NOT NULL DEFAULT (getdate()),
    CanEdit bit NULL
);
CREATE TABLE UserGroups (
    GroupID int NOT NULL PRIMARY KEY,
    GroupName nvarchar(100) NULL,
    GroupAdmin nvarchar(50) NULL,
    RegistDate datetime NULL,
    Description nvarchar(200) NULL,
    IsUse bit NULL,
    Remark nvarchar(200) NULL
);
CREATE TABLE SUserMemebers (
    GroupID int NOT NULL,
    LoginID nvarchar(50) NOT NULL,
    PRIMARY KEY (GroupID, LoginID)
);
CREATE TABLE MSRP_SMOC_EmployeeCode (
    EmployeeCode nvarchar(50) NOT NULL PRIMARY KEY,
    Sex int NULL,
    Name nvarchar(50) NULL,
    Title nvarchar(50) NULL,
    DeptCode nvarchar(50) NULL,
    OrderInDept int NULL,
    BirthDay datetime NULL,
    BeginWorkDay datetime NULL,
    Education int NULL,
    MobileTel nvarchar(50) NULL,
    HomeTel nvarchar(50) NULL,
    Address nvarchar(200) NULL
);
CREATE TABLE MSRP_SMOC_UserPower (
    GroupID nvarchar(50) NOT NULL,
    PowerType int NOT NULL,
    MenuID nvarchar(50) NULL,
    CmdID nvarchar(50) NULL,
    LayerCustomName nvarchar(100) NULL,
    LayerIsPublic bit NULL,
    RegisterID nvarchar(50) NULL,
    RegisterDate datetime NULL,
    Remark nvarchar(200) NULL
);
CREATE TABLE MSRP_SMOC_MenuCode (
    MenuID nvarchar(50) NOT NULL PRIMARY KEY,
    MenuName nvarchar(100) NULL
);
CREATE TABLE SubSystemInfo (
    SubSystemID smallint NOT NULL PRIMARY KEY,
    SubSystemName nvarchar(100) NOT NULL,
    SubSystemCaption nvarchar(100) NOT NULL,
    PowerControlModel int NOT NULL,
    NeedFeatureLayer bit NULL,
    NeedRasterLayer bit NULL,
    NeedLayerVisibleControl bit NULL,
    IsUse bit NOT NULL,
    Remark nvarchar(200) NULL
);
CREATE TABLE CoalWorkClassName (
    CoalClassID int NOT NULL PRIMARY KEY,
    CoalClassName nvarchar(100) NOT NULL
);
CREATE TABLE DugWorkClassName (
    DugClassID int NOT NULL PRIMARY KEY,
    DugClassName nvarchar(100) NOT NULL
);
CREATE TABLE CoalWorkTeamName (
    CoalTeamID int NOT NULL PRIMARY KEY,
    CoalTeamName nvarchar(100) NOT NULL
);
CREATE TABLE DugWorkTeamName (
    DugTeamID int NOT NULL PRIMARY KEY,
    DugTeamName nvarchar(100) NOT NULL
);
CREATE TABLE ZipWorkFaceCoalSeamRelaInfo (
    FaceID varchar(50) NOT NULL,
    BoreUseType int NOT NULL,
    BoreMeaType int NOT NULL,
    LimitDis float NULL,
    PRIMARY KEY (FaceID, BoreUseType, BoreMeaType)
);
