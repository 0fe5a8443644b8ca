/*
 * Four RankModel subclasses, one per leaderboard, copy either a live RANK_INFO entry or a
 * RANK_RECORD history entry into the shared fields; they differ only in that RankEcoinModel
 * divides the score by 100. RankAwardModel stores a reward's type and a '$'-separated award string
 * and parses it lazily into item ids, item counts and a trailing title, with Refresh clearing the
 * cached results.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

public class RankDimModel : RankModel {


    public RankDimModel() {
    }

    /// <summary>
    /// Live entry: the week defaults to putong unless given, and uid is copied.
    /// </summary>
    public void Refresh(KBEngine.RANK_INFO data, RankTypeTab rankType,
                      RankMyWeek myWeek = RankMyWeek.putong) {
        score = data.score;
        rank = (int)data.rank;
        playerName = data.playerName;
        rankTypeTab = rankType;
        rankMyWeek = myWeek;
        uid = data.uid;
    }

    /// <summary>
    /// History entry: the record's title goes into playerName, the week comes from its type label,
    /// and uid keeps its previous value.
    /// </summary>
    public void Refresh(KBEngine.RANK_RECORD data, RankTypeTab rankType) {
        score = data.score;
        rank = (int)data.rank;
        playerName = data.title;
        rankTypeTab = rankType;
        getRankWeek(data.type);
    }
}

public class RankPetModel : RankModel {

    public RankPetModel() {
    }

    public void Refresh(KBEngine.RANK_INFO data, RankTypeTab rankType,
                        RankMyWeek myWeek = RankMyWeek.putong) {
        score = data.score;
        rank = (int)data.rank;
        playerName = data.playerName;
        rankTypeTab = rankType;
        rankMyWeek = myWeek;
        uid = data.uid;
    }

    public void Refresh(KBEngine.RANK_RECORD data, RankTypeTab rankType) {
        score = data.score;
        rank = (int)data.rank;
        playerName = data.title;
        rankTypeTab = rankType;
        getRankWeek(data.type);
    }
}

public class RankCoinModel : RankModel {
    public RankCoinModel() {
    }

    public void Refresh(KBEngine.RANK_INFO data, RankTypeTab rankType,
                        RankMyWeek myWeek = RankMyWeek.putong) {
        score = data.score;
        rank = (int)data.rank;
        playerName = data.playerName;
        rankTypeTab = rankType;
        rankMyWeek = myWeek;
        uid = data.uid;
    }

    public void Refresh(KBEngine.RANK_RECORD data, RankTypeTab rankType) {
        score = data.score;
        rank = (int)data.rank;
        playerName = data.title;
        rankTypeTab = rankType;
        getRankWeek(data.type);
    }
}

public class RankEcoinModel : RankModel {
    public RankEcoinModel() {
    }

    public void Refresh(KBEngine.RANK_INFO data, RankTypeTab rankType,
                   RankMyWeek myWeek = RankMyWeek.putong) {
        // Divides by 100.0 to get a fractional score, for example 12345 becomes 123.45.
        score = data.score / 100.0;
        rank = (int)data.rank;
        playerName = data.playerName;
        rankTypeTab = rankType;
        rankMyWeek = myWeek;
        uid = data.uid;
    }

    public void Refresh(KBEngine.RANK_RECORD data, RankTypeTab rankType) {
        score = data.score / 100.0;
        rank = (int)data.rank;
        playerName = data.title;
        rankTypeTab = rankType;
        getRankWeek(data.type);
    }

}

public class RankAwardModel : CoreFramework.Model {
    public string Type;
    public string AwardInfo;

    private List<string> _message;//奖励信息
    private List<string> _ItemIdList;//奖励物品的ID列表
    private List<string> _ItemNumList;//奖励物品的数量列表

    private string _rankTitle;//称号



    public RankAwardModel() {
    }

    /// <summary>
    /// Clears every cache so the next property access reparses the new award string, then tells
    /// views to show.
    /// </summary>
    public void Refresh(KBEngine.RANK_AWARD data) {
        Type = data.Type;
        AwardInfo = data.award;
        _message = null; _ItemIdList = null; _ItemNumList = null; _rankTitle = null;
        NotifyChange(NotifyViewType.show);
    }
    //对奖励信息进行处理，提取奖励物品ID，数量，以及称号ID信息

    public List<string> message {
        get {
            if (_message == null) {
                _message = new List<string>(AwardInfo.Split('$'));
                _message.RemoveAt(_message.Count - 1);

            }
            return _message;
        }
    }

    /// <summary>
    /// Even positions of message are item ids: 1 and 4 in the example above.
    /// </summary>
    public List<string> ItemIdList {
        get {
            if (_ItemIdList == null) {
                _ItemIdList = new List<string>();
                for (var i = 0; i < message.Count; i += 2) {
                    _ItemIdList.Add(message[i]);
                }
            }
            return _ItemIdList;
        }
    }


    /// <summary>
    /// Odd positions are counts paired with the id before them; for id 4 the count is divided by
    /// 100, so 250 becomes "2.5". int.Parse throws if an id is not a number, and a trailing id
    /// without a count is skipped.
    /// </summary>
    public List<string> ItemNumList {
        get {
            if (_ItemNumList == null) {
                _ItemNumList = new List<string>();
                for (var i = 1; i < message.Count; i += 2) {
                    if (int.Parse(message[i - 1]) == 4) {
                        var eCoinNum = (double.Parse(message[i]) / 100).ToString();
                        _ItemNumList.Add(eCoinNum);
                    } else {
                        _ItemNumList.Add(message[i]);
                    }
                }
            }
            return _ItemNumList;
        }
    }

    /// <summary>
    /// Returns the last '$' piece, T in the example, or the whole string when it has no '$'; an
    /// empty title is not cached and is split again on each access.
    /// </summary>
    public string RankTitle {
        get {
            if (string.IsNullOrEmpty(_rankTitle)) {
                var msg = AwardInfo.Split('$');
                _rankTitle = msg[msg.Length - 1];
            }
            return _rankTitle;
        }
    }

    public static List<RankAwardModel> All() {
        return GetAll<RankAwardModel>();
    }

}
