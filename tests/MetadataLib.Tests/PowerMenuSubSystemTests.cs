/*
 * Tests group power records, the group power manager, the menu tree and subsystem records against
 * the test database. Power items are created and deleted through the library, and a fresh
 * GroupPowerManager then reloads the group to see what was stored. Menu and subsystem rows are
 * inserted directly with Db.Scalar and read back through the library's classes. Each test uses its
 * own group or subsystem IDs, because rows from other tests may remain in the shared tables.
 */
using System;
using System.Linq;
using IXVOTEC.MSRP.SystemConfig;
using IXVOTEC.MSRP.ZipName;
using Xunit;

namespace IXVOTEC.OIMS.MetadataLib.Tests
{
    /// <summary>Group powers, the menu tree and the subsystems.</summary>
    public class PowerMenuSubSystemTests
    {
        /// <summary>
        /// Builds an unsaved power for a group and fills only the key field that matches the power
        /// type, leaving the other two empty. The remark is "r-" plus the key, so a reloaded power
        /// can be checked against it.
        /// </summary>
        private static UserPowerBaseItemInfo Power(string strGroupID, enuPowerType pType, string strKey, bool bPublic)
        {
            UserPowerBaseItemInfo pPower = new UserPowerBaseItemInfo();
            pPower.PowerGroupID = strGroupID;
            pPower.PowerType = pType;
            pPower.MenuID = pType == enuPowerType.MenuPower ? strKey : "";
            pPower.ToolID = pType == enuPowerType.ToolBarPower ? strKey : "";
            pPower.LayerCustomName = pType == enuPowerType.LayerPower ? strKey : "";
            pPower.LayerIsPublic = bPublic;
            pPower.Remark = "r-" + strKey;
            return pPower;
        }

        [Fact]
        public void GrantTestAndRevokeGroupPowers()
        {
            UserPowerBaseItemInfo pMenu = Power("18", enuPowerType.MenuPower, "0101", false);
            UserPowerBaseItemInfo pTool = Power("18", enuPowerType.ToolBarPower, "cmdZoom", false);
            UserPowerBaseItemInfo pLayer = Power("18", enuPowerType.LayerPower, "巷道", true);
            // Each of the three kinds must be absent before FunCreatePower and present after it,
            // so FunIsExistPower reflects the database straight away.
            foreach (UserPowerBaseItemInfo pPower in new[] { pMenu, pTool, pLayer })
            {
                Assert.False(pPower.FunIsExistPower());
                pPower.FunCreatePower();
                Assert.True(pPower.FunIsExistPower());
            }
            // A new manager reads group 18 and splits its powers by type. Layer power keys are the
            // public flag as a digit followed by the layer name, so the public layer is keyed "1"
            // plus the name.
            GroupPowerManager pManager = new GroupPowerManager("18");
            Assert.Equal(new[] { "0101" }, pManager.ProMenuPowerCol.Keys);
            Assert.Equal(new[] { "cmdZoom" }, pManager.ProCmdPowerCol.Keys);
            Assert.Equal(new[] { "1巷道" }, pManager.ProLayerPowerCol.Keys);
            UserPowerBaseItemInfo pLoaded = pManager.ProLayerPowerCol["1巷道"];
            Assert.Equal(new[] { "18", "巷道", "r-巷道" }, new[] { pLoaded.PowerGroupID, pLoaded.LayerCustomName, pLoaded.Remark });
            Assert.True(pLoaded.LayerIsPublic);
            // RegisterDate is filled in with the current time on creation, and the one-minute
            // window allows for run time.
            Assert.InRange(pLoaded.RegisterDate, DateTime.Now.AddMinutes(-1), DateTime.Now.AddMinutes(1));

            foreach (UserPowerBaseItemInfo pPower in new[] { pMenu, pTool, pLayer })
            {
                pPower.FunDeletePower();
                Assert.False(pPower.FunIsExistPower());
            }
            // A manager built after the deletions finds nothing in any collection, so each delete
            // took effect in the database.
            pManager = new GroupPowerManager("18");
            Assert.Empty(pManager.ProMenuPowerCol);
            Assert.Empty(pManager.ProCmdPowerCol);
            Assert.Empty(pManager.ProLayerPowerCol);
        }

        [Fact]
        public void PowersAreKeptOnceAndSplitByTypeAndLayerKind()
        {
            Power("28", enuPowerType.MenuPower, "0101", false).FunCreatePower();
            // A second power with the same group, type and key throws an Exception carrying
            // exactly that message.
            Assert.Equal("该组已经具有此权限", Assert.Throws<Exception>(() => Power("28", enuPowerType.MenuPower, "0101", false).FunCreatePower()).Message);
            Power("28", enuPowerType.LayerPower, "钻孔", true).FunCreatePower();
            // The same layer name with the other public flag is a distinct power, not a duplicate,
            // and is stored as a row of its own.
            Power("28", enuPowerType.LayerPower, "钻孔", false).FunCreatePower();
            // A power of type NoPow cannot be created and throws.
            Assert.Throws<Exception>(() => Power("28", enuPowerType.NoPow, "x", false).FunCreatePower());
            Power("29", enuPowerType.ToolBarPower, "cmdPan", false).FunCreatePower();
            // Group 28 holds three rows: the menu power and the two layer powers. The rejected
            // attempts wrote nothing, and group 29's toolbar power is not counted.
            Assert.Equal(3, Convert.ToInt32(Db.Scalar("SELECT COUNT(*) FROM " + Db.Table(EnumLayerName.MSRP_SMOC_UserPower) + " WHERE GroupID='28'")));
            GroupPowerManager pManager = new GroupPowerManager("28");
            Assert.Equal(new[] { "0101" }, pManager.ProMenuPowerCol.Keys);
            Assert.Equal(new[] { "0钻孔", "1钻孔" }, pManager.ProLayerPowerCol.Keys);
            // The only toolbar power belongs to group 29, so the toolbar collection of group 28
            // stays empty.
            Assert.Empty(pManager.ProCmdPowerCol);
            // Deletion also matches the public flag: removing the non-public layer power leaves
            // only the key that starts with "1".
            Power("28", enuPowerType.LayerPower, "钻孔", false).FunDeletePower();
            Assert.Equal(new[] { "1钻孔" }, new GroupPowerManager("28").ProLayerPowerCol.Keys);
        }

        [Fact]
        public void MenuTreeUnderAMenuID()
        {
            // Menu IDs nest by two characters: 1901 and 1902 are children of 19, 190201 is a child
            // of 1902, and 20 is a separate top item.
            Db.Scalar("INSERT INTO " + Db.Table(EnumLayerName.MSRP_SMOC_MenuCode) + " (MenuID,MenuName) VALUES "
                + "('19','文件'),('1901','打开'),('1902','导出'),('190201','导出图片'),('20','帮助')");
            SystemMenuItem pMenu = new SystemMenuItem("19");
            Assert.Equal("文件", pMenu.ProMenuCaption);
            // Each collection holds only direct children, in ID order, so 190201 appears under
            // 1902 but not under 19.
            Assert.Equal(new[] { "1901", "1902" }, pMenu.ProSubItemCol.Keys);
            Assert.Equal("导出", pMenu.ProSubItemCol["1902"].ProMenuCaption);
            Assert.Equal(new[] { "190201" }, pMenu.ProSubItemCol["1902"].ProSubItemCol.Keys);
            // A leaf menu has an empty child collection, not a null one.
            Assert.Empty(pMenu.ProSubItemCol["1901"].ProSubItemCol);
        }

        private static void NewSubSystem(short nID, string strCaption, EnumSubSystemPowerControlModel pModel)
        {
            // The subsystem table name is built from the configured catalog and owner, not through
            // Db.Table.
            string strTable = MSRPBaseConfig.Instance.SdeDBConnInfo.InitialCatalog + "." + MSRPBaseConfig.Instance.SdeDBConnInfo.DBObjectOwner + ".SubSystemInfo";
            // The values bind to @p0 through @p8 in column order. The four flags are fixed, and
            // the name and remark are derived from the ID so that a loaded record can be matched.
            Db.Scalar("INSERT INTO " + strTable + " (SubSystemID,SubSystemName,SubSystemCaption,PowerControlModel,NeedFeatureLayer,NeedRasterLayer,"
                + "NeedLayerVisibleControl,IsUse,Remark) VALUES (@p0,@p1,@p2,@p3,@p4,@p5,@p6,@p7,@p8)",
                nID, "Sys" + nID, strCaption, (int)pModel, true, false, true, true, "备注" + nID);
        }

        [Fact]
        public void SubSystemsByIDListAndCaption()
        {
            NewSubSystem(1, "预测预警", EnumSubSystemPowerControlModel.MenuLayerPowerControl);
            NewSubSystem(2, "防突措施", EnumSubSystemPowerControlModel.NoPowerControl);
            SubSystemInfo pSys = new SubSystemInfo(1);
            Assert.Equal(new[] { "Sys1", "预测预警", "备注1" }, new[] { pSys.SubSystemName, pSys.SubSystemCaption, pSys.Remark });
            Assert.Equal(EnumSubSystemPowerControlModel.MenuLayerPowerControl, pSys.PowerControlModel);
            Assert.Equal(new[] { true, false, true, true }, new[] { pSys.NeedFeatureLayer, pSys.NeedRasterLayer, pSys.NeedLayerVisibleControl, pSys.IsUse });
            // Filtering to IDs below 10 leaves out subsystems 20 to 27, which the control-model
            // test adds to the same table. The remaining IDs must come back in ID order.
            Assert.Equal(new short[] { 1, 2 }, SubSystemInfo.GetAllSubSystemInfoList().Select(s => s.SubSystemID).Where(n => n < 10));
            Assert.Equal(2, SubSystemInfo.GetSubSystemIDByCaption("防突措施"));
            // An unknown caption gives -1, and an unknown ID gives a record with an empty name
            // instead of an exception.
            Assert.Equal(-1, SubSystemInfo.GetSubSystemIDByCaption("无此系统"));
            Assert.Equal("", new SubSystemInfo(99).SubSystemName);
        }

        [Fact]
        public void PowerFlagsOfEachControlModel()
        {
            // Creates one subsystem for each control model value from 0 to 7, with IDs 20 to 27.
            for (int nModel = 0; nModel <= 7; nModel++)
            {
                NewSubSystem((short)(20 + nModel), "模式" + nModel, (EnumSubSystemPowerControlModel)nModel);
            }
            // Gives the expected menu, toolbar and layer flags for each model, indexed by model
            // value: 0 has none, 1 to 3 have one each, 4 to 6 have pairs and 7 has all three. For
            // example, model 5 gives menu and layer but no toolbar.
            string[] strExpected = { "---", "M--", "-T-", "--L", "MT-", "M-L", "-TL", "MTL" };
            for (int nModel = 0; nModel <= 7; nModel++)
            {
                OMISSubSystemInfo pSys = new OMISSubSystemInfo((short)(20 + nModel));
                string strFlags = (pSys.IsHaveMenuPower ? "M" : "-") + (pSys.IsHaveToolBarPower ? "T" : "-") + (pSys.IsHaveLayerPower ? "L" : "-");
                Assert.Equal(strExpected[nModel], strFlags);
            }
        }
    }
}
