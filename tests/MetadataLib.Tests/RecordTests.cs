/*
 * Tests the library's record classes for coal seams, departments, mines, users, user groups and
 * employees against the shared database. Each record is filled through setters and saved with
 * SaveObj, then reloaded through a fresh instance built from its code and compared field by field.
 * Saving a loaded instance updates its row, and after DeleteObj, loading the same code gives empty
 * fields. A constructor flag of true marks an instance as new, so SaveObj inserts it and fails if
 * the code already exists, while the false or one-argument form loads. Some rows, such as ones
 * with NULL columns or group members, are written directly with Db.Scalar.
 */
using System;
using System.Linq;
using IXVOTEC.MSRP.SystemConfig;
using IXVOTEC.MSRP.ZipName;
using Xunit;

namespace IXVOTEC.OIMS.MetadataLib.Tests
{
    /// <summary>The records that the library creates, loads, changes and deletes.</summary>
    public class RecordTests
    {
        [Fact]
        public void CoalSeamCreateLoadChangeDelete()
        {
            // The true flag marks a new seam, so the first SaveObj inserts it under code M3.
            CoalSeamBaseInfo pNew = new CoalSeamBaseInfo("M3", true);
            pNew.RegionCode = "R1";
            pNew.CoalSeamName = "三号煤层";
            pNew.FeatureDsName = "M3_DS";
            pNew.SaveObj();
            CoalSeamBaseInfo pSeam = new CoalSeamBaseInfo("M3");
            Assert.Equal(new[] { "R1", "三号煤层", "M3_DS" }, new[] { pSeam.RegionCode, pSeam.CoalSeamName, pSeam.FeatureDsName });
            // Saving the loaded instance updates the existing row instead of inserting another.
            pSeam.CoalSeamName = "3#煤层";
            pSeam.SaveObj();
            Assert.Equal("3#煤层", new CoalSeamBaseInfo("M3").CoalSeamName);
            pSeam.DeleteObj();
            // After DeleteObj, loading the code finds no row and gives empty strings rather than
            // null or an exception.
            Assert.Equal("", new CoalSeamBaseInfo("M3").CoalSeamName);
        }

        [Fact]
        public void DepartmentCreateLoadChangeDelete()
        {
            // The parameterless constructor with a DeptCode set acts as a new department, so
            // SaveObj inserts it.
            DepartmentInfo pNew = new DepartmentInfo();
            pNew.DeptCode = "0190";
            pNew.DeptName = "通风科";
            pNew.DeptLeader = "王五";
            pNew.Assistant = "赵六";
            pNew.DeptAdminID = "1001";
            pNew.OfficeTelphoneNum = "5550100";
            pNew.DeptAddress = "一号楼";
            pNew.DeptEMail = "tf@mine.cn";
            pNew.DeptMemberNum = 12;
            pNew.SaveObj();
            DepartmentInfo pDept = new DepartmentInfo("0190");
            Assert.Equal(new[] { "通风科", "王五", "赵六", "1001", "5550100", "一号楼", "tf@mine.cn" },
                new[] { pDept.DeptName, pDept.DeptLeader, pDept.Assistant, pDept.DeptAdminID, pDept.OfficeTelphoneNum, pDept.DeptAddress, pDept.DeptEMail });
            // The member count is numeric and round-trips as the integer 12.
            Assert.Equal(12, pDept.DeptMemberNum);
            pDept.DeptName = "通风区";
            pDept.DeptMemberNum = 15;
            pDept.SaveObj();
            // The false flag loads the existing record, just like the one-argument form.
            pDept = new DepartmentInfo("0190", false);
            Assert.Equal("通风区", pDept.DeptName);
            Assert.Equal(15, pDept.DeptMemberNum);
            pDept.DeleteObj();
            Assert.Equal("", new DepartmentInfo("0190").DeptName);
        }

        /// <summary>
        /// Inserts a department that has only a code and a name, using the new-record flag.
        /// </summary>
        private static void NewDepartment(string strCode, string strName)
        {
            DepartmentInfo pDept = new DepartmentInfo(strCode, true);
            pDept.DeptName = strName;
            pDept.SaveObj();
        }

        [Fact]
        public void ChildTreeNextChildCodeAndUsers()
        {
            // A child code is the parent's code plus a two-digit number starting at 00. The first
            // two children of 77 become 7700 and 7701, and the first child of 7701 becomes 770100.
            NewDepartment("77", "机电部");
            NewDepartment(DepartmentInfo.FunCreateNewDepartmentCodeByParent("77"), "机电一队");
            NewDepartment(DepartmentInfo.FunCreateNewDepartmentCodeByParent("77"), "机电二队");
            NewDepartment(DepartmentInfo.FunCreateNewDepartmentCodeByParent("7701"), "二队一班");
            // The next free child code follows the highest existing one, here 7701 + 1 = 7702.
            Assert.Equal("7702", DepartmentInfo.FunCreateNewDepartmentCodeByParent("77"));

            DepartmentInfo pTop = new DepartmentInfo("77");
            // ChildDeptmentCol holds only direct children, keyed by code, so 770100 appears one
            // level down, under 7701.
            Assert.Equal(new[] { "7700", "7701" }, pTop.ChildDeptmentCol.Keys);
            Assert.Equal("机电二队", pTop.ChildDeptmentCol["7701"].DeptName);
            Assert.Equal(new[] { "770100" }, pTop.ChildDeptmentCol["7701"].ChildDeptmentCol.Keys);

            UserBaseInfo pUser = new UserBaseInfo();
            pUser.LoginName = "jd";
            pUser.DeptCode = "7701";
            pUser.SaveObj();
            // FunGetDepartmentUser returns the login IDs of users whose DeptCode is exactly this
            // department. The top department has no users of its own, so users of its
            // sub-departments are not included.
            Assert.Equal(new[] { pUser.LoginID }, pTop.ChildDeptmentCol["7701"].FunGetDepartmentUser());
            Assert.Empty(pTop.FunGetDepartmentUser());

            pTop.ChildDeptmentCol["7700"].DeleteObj();
            // Deleting 7700 does not free its number, because the next code still follows the
            // highest one, 7701, and so stays 7702.
            Assert.Equal("7702", DepartmentInfo.FunCreateNewDepartmentCodeByParent("77"));
        }

        [Fact]
        public void TopDepartmentsUnderGroupCodeAndMineCode()
        {
            // The group and mine codes come from ZipClassName, so the expected department codes
            // are built from them.
            string strGroup = ZipClassName.GroupCode, strMine = ZipClassName.MineCode;
            NewDepartment(strGroup + "50", "集团安监处");
            NewDepartment(strGroup + strMine + "50", "矿安监科");
            NewDepartment(strGroup + "5000", "安监一组");
            NewDepartment(strGroup + "A5", "非部门编码");
            // Top departments are the group code plus two digits, or the group and mine codes plus
            // two digits. The 5000 code is a child of 50, and A5 contains a letter, so both are
            // left out. Contains is used because other tests' departments share the table.
            var pCodes = DepartmentInfo.FunGetAllTopChildDepartCode();
            Assert.Contains(strGroup + "50", pCodes);
            Assert.Contains(strGroup + strMine + "50", pCodes);
            Assert.DoesNotContain(strGroup + "5000", pCodes);
            Assert.DoesNotContain(strGroup + "A5", pCodes);
            var pTops = DepartmentInfo.FunGetAllTopChildDepartmentInfo();
            // The dictionary of top departments has the same codes in ordinal order, and each
            // entry carries its own child tree.
            Assert.Equal(pCodes.OrderBy(s => s, StringComparer.Ordinal), pTops.Keys);
            Assert.Equal(new[] { strGroup + "5000" }, pTops[strGroup + "50"].ChildDeptmentCol.Keys);
        }

        [Fact]
        public void CreatingAnExistingDepartmentCodeFailsAndKeepsTheFirst()
        {
            NewDepartment("0188", "第一");
            // Saving a second new department under an existing code throws, and the first row's
            // name is kept.
            Assert.Throws<Exception>(() => NewDepartment("0188", "第二"));
            Assert.Equal("第一", new DepartmentInfo("0188").DeptName);
        }

        [Fact]
        public void RowsWithNullColumnsLoadWhole()
        {
            // The raw insert leaves the other columns NULL. Loading still succeeds, with the text
            // fields read as given and the NULL member count read as 0.
            Db.Scalar("INSERT INTO " + Db.Table(EnumLayerName.DepartmentInfo) + " (DeptCode,DeptName,OfficeTel) VALUES ('0187','掘进科','5550106')");
            DepartmentInfo pDept = new DepartmentInfo("0187");
            Assert.Equal(new object[] { "掘进科", "5550106", 0 }, new object[] { pDept.DeptName, pDept.OfficeTelphoneNum, pDept.DeptMemberNum });
            // The employee row sets Sex, OrderInDept and Education as numbers and leaves the
            // remaining columns NULL.
            Db.Scalar("INSERT INTO " + Db.Table(EnumLayerName.MSRP_SMOC_EmployeeCode) + " (EmployeeCode,Sex,Name,OrderInDept,Education,MobileTel,Address)"
                + " VALUES ('E18',1,'吴八',1,2,'5550107','矿区')");
            EmployeeBaseInfo pEmp = new EmployeeBaseInfo("E18");
            Assert.Equal(new[] { "吴八", "5550107", "矿区" }, new[] { pEmp.EmployeeName, pEmp.EmployeeTelephone, pEmp.EmpolyeeAddress });
            // Education comes back as the stored integer.
            Assert.Equal(2, pEmp.EmployeeEducation);
        }

        [Fact]
        public void UnknownCodesLoadEmptyFields()
        {
            // Each record type loads an unknown code without throwing and leaves its text fields
            // empty, and the department's child collection is empty too.
            Assert.Equal("", new CoalSeamBaseInfo("none").CoalSeamName);
            DepartmentInfo pDept = new DepartmentInfo("none");
            Assert.Equal("", pDept.DeptName);
            Assert.Empty(pDept.ChildDeptmentCol);
            Assert.Equal("", new MineBaseInfo("none").MineName);
            Assert.Equal("", new UserBaseInfo("none").LoginName);
            Assert.Equal("", new UserGroupBase("none").GroupName);
            Assert.Equal("", new EmployeeBaseInfo("none").EmployeeName);
        }

        [Fact]
        public void MineCreateLoadChangeDelete()
        {
            MineBaseInfo pNew = new MineBaseInfo();
            pNew.MineCode = "K01";
            pNew.MineName = "一号矿";
            // The group code starts as the configured one and is later changed, to check that an
            // update writes it.
            pNew.MineGroupCode = ZipClassName.GroupCode;
            pNew.MineAddress = "山西";
            pNew.MineJuridicaler = "刘法";
            pNew.MineLinkman = "陈联";
            pNew.MineTelephone = "5550101";
            pNew.MinePostCode = "030000";
            pNew.MineRemark = "高瓦斯";
            pNew.MineRegisterID = "1001";
            pNew.SaveObj();
            MineBaseInfo pMine = new MineBaseInfo("K01");
            Assert.Equal(new[] { "一号矿", ZipClassName.GroupCode, "山西", "刘法", "陈联", "5550101", "030000", "高瓦斯", "1001" },
                new[] { pMine.MineName, pMine.MineGroupCode, pMine.MineAddress, pMine.MineJuridicaler, pMine.MineLinkman, pMine.MineTelephone, pMine.MinePostCode, pMine.MineRemark, pMine.MineRegisterID });
            // MineRegisterDate is set to the current time when the mine is first saved, hence the
            // one-minute window.
            Assert.InRange(pMine.MineRegisterDate, DateTime.Now.AddMinutes(-1), DateTime.Now.AddMinutes(1));
            pMine.MineName = "一号井";
            pMine.MineGroupCode = "02";
            pMine.SaveObj();
            // The new name and group code are read back through both loading forms.
            Assert.Equal("一号井", new MineBaseInfo("K01", false).MineName);
            Assert.Equal("02", new MineBaseInfo("K01").MineGroupCode);
            pMine.DeleteObj();
            Assert.Equal("", new MineBaseInfo("K01").MineName);
        }

        [Fact]
        public void UserCreateLoadChangeDelete()
        {
            UserBaseInfo pUser = new UserBaseInfo();
            // A new user receives its LoginID at construction, before anything is saved, so the ID
            // can be kept to reload the record.
            string strID = pUser.LoginID;
            pUser.LoginName = "zhangsan";
            pUser.Name = "张三";
            pUser.Password = "密码pw1";
            pUser.UserType = EnumUseType.Admin;
            pUser.UserGroupID = "3";
            pUser.EmployeeCode = "E9";
            pUser.Email = "zs@mine.cn";
            pUser.Mobilephone = "5550102";
            pUser.IsUsed = 1;
            pUser.DeptCode = "0190";
            pUser.SaveObj();
            // After saving, the object in memory still holds the plain password.
            Assert.Equal("密码pw1", pUser.Password);
            // The stored column holds the encrypted form: it differs from the plain text, and
            // MSRPCrypto.DeCrypt turns it back.
            string strStored = (string)Db.Scalar("SELECT Password FROM " + Db.Table(EnumLayerName.UsersInfo) + " WHERE LoginID=@p0", strID);
            Assert.NotEqual("密码pw1", strStored);
            Assert.Equal("密码pw1", MSRPCrypto.DeCrypt(strStored));

            // Loading decrypts the password, and the other fields come back as they were set.
            UserBaseInfo pLoaded = new UserBaseInfo(strID);
            Assert.Equal(new[] { "zhangsan", "张三", "密码pw1", "3", "E9", "zs@mine.cn", "5550102", "0190" },
                new[] { pLoaded.LoginName, pLoaded.Name, pLoaded.Password, pLoaded.UserGroupID, pLoaded.EmployeeCode, pLoaded.Email, pLoaded.Mobilephone, pLoaded.DeptCode });
            Assert.Equal(EnumUseType.Admin, pLoaded.UserType);
            // A user of type Admin is allowed to edit.
            Assert.True(pLoaded.CanEdit);
            Assert.Equal(1, pLoaded.IsUsed);
            Assert.InRange(pLoaded.RegistDate, DateTime.Now.AddMinutes(-1), DateTime.Now.AddMinutes(1));

            pUser.Name = "张三丰";
            pUser.LoginName = "zhangsanfeng";
            pUser.SaveObj();
            pLoaded = new UserBaseInfo(strID);
            Assert.Equal("张三丰", pLoaded.Name);
            Assert.Equal("zhangsanfeng", pLoaded.LoginName);
            // After an update of other fields, the password still loads as the plain text and
            // RegistDate is still recent.
            Assert.Equal("密码pw1", pLoaded.Password);
            Assert.InRange(pLoaded.RegistDate, DateTime.Now.AddMinutes(-1), DateTime.Now.AddMinutes(1));

            // A fresh instance gets one more than the ID just saved, computed as a number, so 1005
            // would be followed by 1006.
            Assert.Equal((int.Parse(strID) + 1).ToString(), new UserBaseInfo().LoginID);
            // Both user lists include the saved user until DeleteObj removes it.
            Assert.Contains(strID, UserBaseInfo.FunGetAllUserLoginIDCol());
            Assert.Equal("张三丰", UserBaseInfo.FunGetAllUserInfoCol()[strID].Name);
            pLoaded.DeleteObj();
            Assert.Equal("", new UserBaseInfo(strID).LoginName);
            Assert.DoesNotContain(strID, UserBaseInfo.FunGetAllUserLoginIDCol());
        }

        [Fact]
        public void UserPasswordDefaultAndEditRightByType()
        {
            // A user saved with only a login name gets that name as its password and the View
            // type.
            UserBaseInfo pView = new UserBaseInfo();
            pView.LoginName = "lisi";
            pView.SaveObj();
            UserBaseInfo pSystem = new UserBaseInfo();
            pSystem.LoginName = "sys";
            pSystem.UserType = EnumUseType.System;
            pSystem.SaveObj();
            UserBaseInfo pLoaded = new UserBaseInfo(pView.LoginID);
            Assert.Equal("lisi", pLoaded.Password);
            Assert.Equal(EnumUseType.View, pLoaded.UserType);
            Assert.False(pLoaded.CanEdit);
            // View users cannot edit, while System users can.
            Assert.True(new UserBaseInfo(pSystem.LoginID).CanEdit);
        }

        [Fact]
        public void UserGroupCreateLoadChangeDelete()
        {
            UserGroupBase pNew = new UserGroupBase();
            string strID = pNew.GroupID;
            pNew.GroupName = "采掘组";
            pNew.GroupAdminID = "1001";
            pNew.GroupDescp = "采掘专业";
            pNew.GroupIsUse = true;
            pNew.GroupRemark = "新建";
            // pTwin is built before pNew is saved, so it receives the same GroupID, and saving it
            // second must throw.
            UserGroupBase pTwin = new UserGroupBase();
            pNew.SaveObj();
            Assert.Throws<Exception>(() => pTwin.SaveObj());
            UserGroupBase pGroup = new UserGroupBase(strID);
            Assert.Equal(new[] { "采掘组", "1001", "采掘专业", "新建" }, new[] { pGroup.GroupName, pGroup.GroupAdminID, pGroup.GroupDescp, pGroup.GroupRemark });
            Assert.True(pGroup.GroupIsUse);
            // GroupRegisterDate holds only the date, equal to today at midnight.
            Assert.Equal(DateTime.Today, pGroup.GroupRegisterDate);
            // The next GroupID is one more than the saved one.
            Assert.Equal((int.Parse(strID) + 1).ToString(), new UserGroupBase().GroupID);
            pGroup.GroupName = "采掘二组";
            pGroup.GroupIsUse = false;
            pGroup.GroupRemark = "停用";
            pGroup.SaveObj();
            // The changed name, use flag and remark are read back through both loading forms and
            // through FunGetGroupCol.
            Assert.Equal("采掘二组", new UserGroupBase(strID, false).GroupName);
            pGroup = new UserGroupBase(strID);
            Assert.False(pGroup.GroupIsUse);
            Assert.Equal("停用", pGroup.GroupRemark);
            Assert.Equal("采掘二组", UserGroupBase.FunGetGroupCol()[strID].GroupName);
            pGroup.DeleteObj();
            Assert.Equal("", new UserGroupBase(strID).GroupName);
        }

        [Fact]
        public void GroupsListedWhateverTheirMembersAndKeptWhileTheyHaveMembers()
        {
            UserGroupBase pEmpty = new UserGroupBase();
            pEmpty.SaveObj();
            UserGroupBase pFull = new UserGroupBase();
            pFull.SaveObj();
            string strMembers = Db.Table(EnumLayerName.SUserMemebers);
            // Two members are inserted directly, with the group ID bound once as the integer @p0
            // for both rows.
            Db.Scalar("INSERT INTO " + strMembers + " (GroupID,LoginID) VALUES (@p0,'2001'),(@p0,'2002')", int.Parse(pFull.GroupID));
            var pGroups = UserGroupBase.FunGetGroupCol();
            // FunGetGroupCol lists groups whether or not they have members.
            Assert.Contains(pEmpty.GroupID, pGroups.Keys);
            Assert.Contains(pFull.GroupID, pGroups.Keys);

            // Deleting a group that still has members throws with that exact message and leaves
            // the group listed.
            Assert.Equal("组成员非空", Assert.Throws<Exception>(() => pFull.DeleteObj()).Message);
            Assert.Contains(pFull.GroupID, UserGroupBase.FunGetGroupCol().Keys);
            // Once the member rows are gone, the same delete succeeds.
            Db.Scalar("DELETE FROM " + strMembers + " WHERE GroupID=@p0", int.Parse(pFull.GroupID));
            pFull.DeleteObj();
            Assert.DoesNotContain(pFull.GroupID, UserGroupBase.FunGetGroupCol().Keys);
        }

        [Fact]
        public void NextGroupIDFollowsTheHighestNumber()
        {
            string strGroups = Db.Table(EnumLayerName.UserGroups);
            // IDs compare as numbers, not as strings: after 99 and 100 the next ID is 101, whereas
            // a text maximum would pick 99 and give 100.
            Db.Scalar("INSERT INTO " + strGroups + " (GroupID,GroupName) VALUES (99,'g99'),(100,'g100')");
            Assert.Equal("101", new UserGroupBase().GroupID);
            // Removes both rows again so that they do not raise the next GroupID seen by other
            // tests.
            Db.Scalar("DELETE FROM " + strGroups + " WHERE GroupID>=99");
        }

        [Fact]
        public void EmployeeCreateLoadChangeDelete()
        {
            EmployeeBaseInfo pNew = new EmployeeBaseInfo();
            pNew.EmployeeCode = "E17";
            pNew.EmployeeName = "周七";
            // Sex is an enum value and is read back as the same member.
            pNew.EmployeeSex = Sex.女;
            pNew.EmployeeTitle = "工程师";
            pNew.EmployeeDeptCode = "0190";
            pNew.EmployeeOrderInDept = 2;
            pNew.EmployeeBirthDay = new DateTime(1985, 6, 7);
            pNew.EmployeeBeginWorkDay = new DateTime(2007, 7, 1);
            pNew.EmployeeEducation = 3;
            pNew.EmployeeTelephone = "5550103";
            pNew.EmpolyeeHomeTel = "5550104";
            pNew.EmpolyeeAddress = "矿区宿舍";
            pNew.SaveObj();
            // A new-flagged instance with an existing code fails on save.
            EmployeeBaseInfo pTwin = new EmployeeBaseInfo("E17", true);
            pTwin.EmployeeName = "重复";
            Assert.Throws<Exception>(() => pTwin.SaveObj());
            EmployeeBaseInfo pEmp = new EmployeeBaseInfo("E17");
            Assert.Equal(new[] { "周七", "工程师", "0190", "5550103", "5550104", "矿区宿舍" },
                new[] { pEmp.EmployeeName, pEmp.EmployeeTitle, pEmp.EmployeeDeptCode, pEmp.EmployeeTelephone, pEmp.EmpolyeeHomeTel, pEmp.EmpolyeeAddress });
            Assert.Equal(Sex.女, pEmp.EmployeeSex);
            Assert.Equal(new[] { 2, 3 }, new[] { pEmp.EmployeeOrderInDept, pEmp.EmployeeEducation });
            // Both dates come back exactly as they were set.
            Assert.Equal(new[] { new DateTime(1985, 6, 7), new DateTime(2007, 7, 1) }, new[] { pEmp.EmployeeBirthDay, pEmp.EmployeeBeginWorkDay });
            pEmp.EmployeeTitle = "高级工程师";
            pEmp.SaveObj();
            Assert.Equal("高级工程师", new EmployeeBaseInfo("E17", false).EmployeeTitle);
            // A null title loads back as an empty string, and the telephone change made in the
            // same save is kept.
            pEmp.EmployeeTitle = null;
            pEmp.EmployeeTelephone = "5550105";
            pEmp.SaveObj();
            EmployeeBaseInfo pSaved = new EmployeeBaseInfo("E17");
            Assert.Equal(new[] { "", "5550105" }, new[] { pSaved.EmployeeTitle, pSaved.EmployeeTelephone });
            // The code list and the dictionary keyed by code both include the employee until it is
            // deleted.
            Assert.Contains("E17", EmployeeBaseInfo.FunGetAllEmployeeCode());
            Assert.Equal("周七", EmployeeBaseInfo.FunGetAllEmplyeeInfo()["E17"].EmployeeName);
            pEmp.DeleteObj();
            Assert.Equal("", new EmployeeBaseInfo("E17").EmployeeName);
        }
    }
}
