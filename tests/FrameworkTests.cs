/*
 * Checks framework pieces directly: the model store kept per type, the message bus's rules during
 * a dispatch, a persisted config round trip and a binary ulong round trip.
 */
using System;
using System.Collections.Generic;
using CoreFramework;
using KBEngine;
using Xunit;

public class FrameworkTests
{
    class PingMsg : TMessage { }

    [Fact]
    public void ModelStoreIsPerExactType()
    {
        // Constructing a model registers it, and deleting one type leaves the other type's
        // instance in place.
        Model.DeleteAll();
        new FriendPromoteModel(new FRIEND_INFO2 { DBID = 1 });
        new FriendMessageModel(new FRIEND_INFO2 { DBID = 2 });
        Assert.Single(Model.GetAll<FriendPromoteModel>());
        Model.DeleteAll<FriendPromoteModel>();
        Assert.Empty(Model.GetAll<FriendPromoteModel>());
        Assert.Single(Model.GetAll<FriendMessageModel>());
    }

    [Fact]
    public void NotifyReachesListenersAddedOrRemovedDuringDispatchAsUnityCodeExpects()
    {
        var calls = new List<string>();
        Action<PingMsg> late = m => calls.Add("late");
        Action<PingMsg> removed = m => calls.Add("removed");
        Action<PingMsg> first = m => { calls.Add("first"); TMessage.AddListener(late); TMessage.RemoveListener(removed); };
        TMessage.AddListener(first);
        TMessage.AddListener(removed);
        // During a dispatch, a listener removed by an earlier listener is skipped, and a listener
        // added is first called on the next Notify.
        TMessage.Notify<PingMsg>(null);
        Assert.Equal(new[] { "first" }, calls);
        calls.Clear();
        TMessage.RemoveListener(first);
        TMessage.Notify<PingMsg>();
        Assert.Equal(new[] { "late" }, calls);
        TMessage.RemoveListener(late);
    }

    [Fact]
    public void ASavedConfigLoadsBackWithItsValues()
    {
        Game.Start();
        Common.SavePersistConfig("shop", "{\"version\":3}");
        // What SavePersistConfig stored under shop comes back from LoadConfig as LitJson data with
        // version 3.
        Assert.Equal(3, (int)((LitJson.JsonData)Common.LoadConfig("shop", true, false))["version"]);
    }

    [Fact]
    public void AULongWrittenToAFileReadsBackTheSame()
    {
        string path = System.IO.Path.GetTempFileName();
        using (var file = System.IO.File.OpenWrite(path)) IOUtil.WriteULong(file, 0x0102030405060708);
        // The write and the read use IOUtil's own pair, so this shows only that the two agree on
        // byte order.
        using (var file = System.IO.File.OpenRead(path)) Assert.Equal(0x0102030405060708UL, IOUtil.ReadUInt64(file));
    }
}
