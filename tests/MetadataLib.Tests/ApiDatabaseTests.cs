/*
 * Checks OIMSAPI's database reads. Each test seeds rows with plain INSERTs or saves a library
 * object, then compares the API's answer with fixed expected values. Together they pin down which
 * table each face type reads, how the record check and the next ID relate to stored rows, and that
 * a bad field name raises an error.
 */
using System;
using System.Collections.Generic;
using IXVOTEC.MSRP.ZipName;
using Xunit;

namespace IXVOTEC.OIMS.MetadataLib.Tests
{
    /// <summary>OIMSAPI's calls that read the database.</summary>
    public class ApiDatabaseTests
    {
        [Fact]
        public void ServerCurrentTime()
        {
            // The window is one minute either side of this machine's clock, so the database
            // server's clock must agree within that.
            Assert.InRange(OIMSAPI.FunGetServerCurrentDate(), DateTime.Now.AddMinutes(-1), DateTime.Now.AddMinutes(1));
        }

        [Fact]
        public void WorkClassesOfAFaceType()
        {
            Db.Scalar("INSERT INTO " + Db.Table(EnumLayerName.CoalWorkClassName) + " (CoalClassID,CoalClassName) VALUES (1,'综采'),(2,'炮采')");
            Db.Scalar("INSERT INTO " + Db.Table(EnumLayerName.DugWorkClassName) + " (DugClassID,DugClassName) VALUES (1,'综掘'),(3,'炮掘')");
            // ExcavatedWorkFace is expected to read the coal work-class table, while
            // CoalDigWorkFace and CrossWorkFace read the dug one.
            Assert.Equal(new Dictionary<int, string> { { 1, "综采" }, { 2, "炮采" } }, OIMSAPI.GetWorkClassNameList(EnumWorkFaceType.ExcavatedWorkFace));
            Assert.Equal(new Dictionary<int, string> { { 1, "综掘" }, { 3, "炮掘" } }, OIMSAPI.GetWorkClassNameList(EnumWorkFaceType.CoalDigWorkFace));
            Assert.Equal(new Dictionary<int, string> { { 1, "综掘" }, { 3, "炮掘" } }, OIMSAPI.GetWorkClassNameList(EnumWorkFaceType.CrossWorkFace));
        }

        [Fact]
        public void WorkTeamsOfAFaceType()
        {
            Db.Scalar("INSERT INTO " + Db.Table(EnumLayerName.CoalWorkTeamName) + " (CoalTeamID,CoalTeamName) VALUES (5,'综采一队')");
            Db.Scalar("INSERT INTO " + Db.Table(EnumLayerName.DugWorkTeamName) + " (DugTeamID,DugTeamName) VALUES (7,'掘进一队'),(8,'掘进二队')");
            Assert.Equal(new Dictionary<int, string> { { 5, "综采一队" } }, OIMSAPI.GetWorkTeamIDNameList(EnumWorkFaceType.ExcavatedWorkFace));
            Assert.Equal(new Dictionary<int, string> { { 7, "掘进一队" }, { 8, "掘进二队" } }, OIMSAPI.GetWorkTeamIDNameList(EnumWorkFaceType.CoalDigWorkFace));
        }

        [Fact]
        public void RecordExistsAndNextRecordID()
        {
            UserGroupBase pGroup = new UserGroupBase();
            pGroup.SaveObj();
            int nID = int.Parse(pGroup.GroupID);
            Assert.True(OIMSAPI.CheckRecordExists(EnumLayerName.UserGroups, "GroupID", nID));
            Assert.False(OIMSAPI.CheckRecordExists(EnumLayerName.UserGroups, "GroupID", nID + 1));
            // The next ID is one above the highest GroupID: if the saved group got 7, the answer
            // is 8.
            Assert.Equal(nID + 1, OIMSAPI.GetMaxRecordID(EnumLayerName.UserGroups, "GroupID"));
        }

        [Fact]
        public void UnknownFieldIsAnError()
        {
            // Assert.Throws matches the exact type, so the call must throw Exception itself, not a
            // subclass such as SqlException.
            Assert.Throws<Exception>(() => OIMSAPI.CheckRecordExists(EnumLayerName.UserGroups, "NoSuch]Field", 1));
            Assert.Throws<Exception>(() => OIMSAPI.GetMaxRecordID(EnumLayerName.UserGroups, "NoSuch]Field"));
        }

        [Fact]
        public void BoreLimitDistance()
        {
            Db.Scalar("INSERT INTO " + Db.Table(EnumLayerName.ZipWorkFaceCoalSeamRelaInfo) + " (FaceID,BoreUseType,BoreMeaType,LimitDis) VALUES ('F11',1,3,12.5),('F11',0,3,8)");
            double dLimitDis = -1;
            // Checkout with measure type 3 is expected to pick the row whose BoreUseType is 1,
            // giving 12.5, not the row with BoreUseType 0.
            OIMSAPI.FunGetBoreLimitDis("F11", EnumBoreUseType.Checkout, 3, ref dLimitDis);
            Assert.Equal(12.5, dLimitDis);
            dLimitDis = -1;
            // With measure type 4 no row matches, and the ref value keeps what the caller set.
            OIMSAPI.FunGetBoreLimitDis("F11", EnumBoreUseType.Checkout, 4, ref dLimitDis);
            Assert.Equal(-1, dLimitDis);
        }
    }
}
