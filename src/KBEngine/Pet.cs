/*
 * Handles pet and map callbacks from the server and turns them into PetModel changes, TMessage
 * notifications and calls into the Android activity. onAllPetInfo merges a full pet list into
 * PetModel.All, while onAddPet, onDelPet, onPetCompound and onCatchPet react to single events. The
 * map flow takes two steps. onPetSelfInfo caches the player's own map data in UICache, marks the
 * request as ToOpenMap and asks the server for the city's public map info. onPetMapInfo then
 * either opens the native map, or, when UICache says ToOpenCapture, picks a weighted random pet
 * type for the nearest spot and shows AR capture.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using DG.Tweening;
using System.Linq;
using Cache;
using System.Text;
using System.Collections.Concurrent;
using CoreFramework;

namespace KBEngine {
    public class Pet : PetBase {
        List<ulong> _petUUid;
        List<ulong> _petInfoUUid;

        static Action<PET_MAP_INFO> OnPetMapInfo;

        public Pet() {
        }
        /// <summary>
        /// Rebuilds the list from PetModel.All on every read and returns a new array, so each read
        /// matches the current models.
        /// </summary>
        ulong[] PetUUid {
            get {
                if ( _petUUid == null ) {
                    _petUUid = new List<ulong>();
                }
                _petUUid.Clear();
                for ( int i = 0; i < PetModel.All.Count; i++ ) {
                    _petUUid.Add( PetModel.All[i].uuid );
                }
                return _petUUid.ToArray();
            }
        }

        /// <summary>
        /// Collects the UUIDs of the given infos into a reused list and returns them as a new array
        /// in list order.
        /// </summary>
        ulong[] GetPetInfoUUidToArry( List<PET_INFO> arg2 ) {
            if ( _petInfoUUid == null ) {
                _petInfoUUid = new List<ulong>();
            }
            _petInfoUUid.Clear();
            arg2.ForEach( info => {
                _petInfoUUid.Add( info.UUID );
            } );
            return _petInfoUUid.ToArray();
        }

        public override void onAllPetInfo(UInt64 arg1, List<PET_INFO> arg2) {
            Debuger.LogFormat( "onAllPetInfo() count:" + arg2.Count );
            // Logs the incoming pet types as one comma-separated line.
            var infoStr = string.Empty;
            foreach ( var info in arg2 ) {
                infoStr += info.PetType;
                infoStr += ",";
            }
            Debuger.Log( infoStr );

            //先处理Fill 和 Add
            ulong[] newPetUUids = GetPetInfoUUidToArry( arg2 );
            // Shared UUIDs are refreshed in place, and diffPetUUid is the symmetric difference:
            // with local {1,2,3} and incoming {2,3,4}, same is {2,3} and diff is {1,4}.
            var samePetUUid = PetUUid.Intersect( newPetUUids ).ToList();
            var diffPetUUid = PetUUid.Concat( newPetUUids ).Except( PetUUid.Intersect( newPetUUids ) ).ToList();
            for ( int i = 0; i < samePetUUid.Count; i++ ) {
                PetModel.All.Find( mode => { return mode.uuid == samePetUUid[i]; } ).Refresh( arg2.Find( info => { return info.UUID == samePetUUid[i]; } ) , NotifyViewType.update );
            }

            // Only diff entries found in the incoming list create a model. In the example, 4 gets
            // a new PetModel announced by CreateFarmPetMsg, while 1, known only locally, is left
            // untouched here.
            for ( int i = 0; i < diffPetUUid.Count; i++ ) {
                if ( arg2.Find( model => {
                    return diffPetUUid[i] == model.UUID;
                } ) != null ) {
                    PetModel petModel = new PetModel();
                    petModel.Refresh( arg2.Find( model => {
                        return diffPetUUid[i] == model.UUID;
                    } ) , NotifyViewType.update );
                    TMessage.Notify( new CreateFarmPetMsg() {
                        model = petModel
                    } );
                }
            }
        }

        public override void onAddPet(PET_INFO arg1) {
            Debuger.Log( "AddPet:" + arg1 );
            // Builds a model from the info and announces it the same way onAllPetInfo announces
            // new pets.
            PetModel petModel = new PetModel();
            petModel.Refresh( arg1 , NotifyViewType.update );
            TMessage.Notify( new CreateFarmPetMsg() { model = petModel } );
        }

        public override void onDelPet(UInt64 arg1) {
            Debuger.Log( "DelPet: " + arg1 );
            // Expects the UUID to be in PetModel.All. The harvest prompt with the first award
            // value is queued on the main thread only when isKYTB is false, and the model is
            // deleted in either case.
            PetModel petModel = PetModel.All.Find( model => { return model.uuid == arg1; } );

            if ( !petModel.isKYTB ) {
                Loom.QueueOnMainThread( () => {
                    MonoSingleton<PromptManager>.Instance.Show( string.Format( "收获成功，获得游戏币{0}" , petModel.petDetail.awardValue[0] ) , () => { } );
                } );
            }
            petModel.Delete();
        }

        public override void onPetCompound(String arg1, UInt32 arg2) {
            Debuger.LogFormat( "arg1={0},arg2={1}" , arg1 , arg2 );
            // The server's success text triggers a refresh of the pet view; any other text sets
            // ComposePetView.isComposePet to true instead.
            if ( arg1 == "成功" )
                TMessage.Notify( (UpdateShowPetViewMsg)null );
            else
                ComposePetView.isComposePet = true;
        }

        public override void onPetHarvest(PET_INFO arg1) {
            Debuger.LogFormat( "onPetHarvest uuid:{0} typeID:{1}" , arg1.UUID , arg1.PetType );
        }




        #region Map
        public override void onPetSelfInfo(PET_SELF_INFO arg1) {
            Debuger.LogFormat( "onPetSelfInfo()  radius {0} selfInfo.petTypeCount:{1}  totalCount:{2}" , arg1.radius , arg1.PetXYZList.Count , GetPetsCount( arg1.PetXYZList ) );
            Debuger.Log( arg1.ToLongStr() );
            // Caching the self info and marking the request as ToOpenMap is what makes
            // onPetMapInfo open the map once the public data arrives.
            UICache.petSelfInfo = arg1;
            UICache.reqMapPetType = ReqMapPetType.ToOpenMap;
            // The own pet total, radius and refresh end time are written as static fields on the
            // current Android activity.
            Utils.currentActivity.SetStatic<int>( "selfPetsCount" , GetPetsCount( UICache.petSelfInfo.PetXYZList ) );
            Utils.currentActivity.SetStatic<int>( "selfPetRadius" , (int) UICache.petSelfInfo.radius );
            Utils.currentActivity.SetStatic<long>( "selfCountdownTimestamp" , (long) UICache.petSelfInfo.refreshEndTime );

            var cityName = Utils.currentActivity.GetStatic<string>( "currCityName" );
            // The city name is read from the activity, and every occurrence of the suffix
            // character is removed before it is sent with reqPetMapInfo.
            cityName = cityName.Replace( "市" , string.Empty );
            Debuger.Log( "currCityName:" + cityName );
            Account.baseCall.Pet.reqPetMapInfo( cityName );
        }

        public override void onPetMapInfo(List<PET_MAP_INFO> arg1) {
            TMessage.Notify( (HideComunicationSpinMsg)null );
            Debuger.Log( "onPetMapInfo:  mapInfos.count:" + arg1.Count );
            arg1.ForEach( info => {
                Debuger.Log( info.ToLongStr() );
            } );

            // The work is queued through Loom onto the main thread, where the Unity and Android
            // calls below run; UICache.reqMapPetType picks the branch.
            Loom.QueueOnMainThread( () => {
                if ( UICache.reqMapPetType == ReqMapPetType.ToOpenMap ) {
                    TMessage.Notify( (HideComunicationSpinMsg)null );
                    TMessage.Notify( (HideARCaptureMsg)null,false );
                    Debuger.Log( "petMaxNum:" + GameService.data.petSelfDescList[0].PetMaxNum );
                    UnityEngine.Debug.Log( "userIconSprite:" + MonoSingleton<ResMgr>.Instance.userIconSprite );

                    Utils.currentActivity.SetStatic<string>( "userIconSprite" , MonoSingleton<ResMgr>.Instance.userIconSprite );

                    int petMaxNum = GameService.data.petSelfDescList[0].PetMaxNum;


                    // Only pets whose isKYTB is false count toward the limit from the first self
                    // description; 5 such pets with petMaxNum 5 give tooMany true.
                    int selfPetAmount = PetModel.All.FindAll( pet => !pet.isKYTB ).Count;
                    bool tooMany = selfPetAmount >= petMaxNum;
                    UnityEngine.Debug.LogFormat(
                    "selfPetAmount:{0} petMaxNum:{1} tooMany:{2}  selfTotal:{3}" ,
                    selfPetAmount ,
                    petMaxNum ,
                    tooMany,
                    PetModel.All.Count );
                    Utils.currentActivity.SetStatic<bool>( "ifPetCountTooMany" , tooMany );

                    // Music and sound count as on unless the stored value is zero or below, and a
                    // missing key defaults to 1.
                    Utils.currentActivity.SetStatic<bool>( "isMusicOn" , PlayerPrefs.GetFloat( "musicOn" , 1 ) > 0 );
                    Utils.currentActivity.SetStatic<bool>( "isSoundOn" , PlayerPrefs.GetFloat( "soundOn" , 1 ) > 0 );

                    string typeName = "com.briraria.norriria.PublicPlace";
                    Debuger.Log( "typename:" + typeName );
                    List<UnityEngine.AndroidJavaObject> list = new List<UnityEngine.AndroidJavaObject>();
                    // Each map info becomes one Java PublicPlace object that carries its position
                    // string, total pet count, radius and refresh end time, and the array of these
                    // goes to ShowMapActivity.
                    arg1.ForEach( petMapInfo => {
                        UnityEngine.AndroidJavaObject publicPlace = new UnityEngine.AndroidJavaObject( typeName );
                        publicPlace.Set<string>( "latLngStr" , petMapInfo.position );
                        publicPlace.Set<int>( "count" , GetPetsCount( petMapInfo.PetXYZList ) );
                        publicPlace.Set<int>( "radius" , (int) petMapInfo.radius );
                        publicPlace.Set<long>( "endTimeStamp" , (long) petMapInfo.refreshEndTime );
                        list.Add( publicPlace );
                    } );

                    UnityEngine.AndroidJavaObject JavaArray = Utils.GetJavaArrayFromCSharp( list.ToArray() , typeName );
                    Debuger.Log( "ready to OpenMapActivity. Time:" + Time.time );
                    Utils.currentActivity.Call( "ShowMapActivity" , JavaArray );
                }
                else if ( UICache.reqMapPetType == ReqMapPetType.ToOpenCapture ) {
                    PET_MAP_INFO petMapInfo = null;
                    string nearestPosStr = string.Empty;

                    // The nearest position string from the activity must equal a map info's
                    // position exactly. With no match, or with a zero count, the spot stays null
                    // and capture is shown without one.
                    nearestPosStr = Utils.currentActivity.GetStatic<string>( "nearestPosStr" );
                    petMapInfo = arg1.Find( info => info.position == nearestPosStr );

                    ARSpotInfo spotInfo = null;
                    if ( petMapInfo != null && GetPetsCount( petMapInfo.PetXYZList ) > 0 ) {
                        int randType = GetRandomPetType( petMapInfo.PetXYZList );

                        Debuger.LogFormat( "抓捕公共!  type:{0}, pos:{1}" , randType , nearestPosStr );
                        spotInfo = new ARSpotInfo( nearestPosStr , randType );
                    }
                    Debuger.LogFormat( "Spot null:{0}   HideAndShow: {1}" , spotInfo == null , Time.time );
                    if ( spotInfo != null ) {
                        Debuger.LogFormat( "nearestPosStr:{0} type:{1}" , spotInfo.position , spotInfo.petType );
                    }
                    TMessage.Notify( (HideARCaptureMsg) null ); //多加一层保险，因为时间戳丢失，导致重复Hide/Show
                    TMessage.Notify( new ShowARCaptureMsg() {
                        spot = spotInfo
                    } );
                }
            } );
        }

        /// <summary>
        /// Sums PetNum over the entries; an empty list gives 0, and counts 3 and 2 give 5.
        /// </summary>
        public static int GetPetsCount(List<PET_MAP_XYZ> petXYZList) {
            if ( petXYZList.Count == 0 ) return 0;
            int count = 0;
            petXYZList.ForEach( item => {
                count += (int) item.PetNum;
            } );
            return count;
        }
        /// <summary>
        /// Each entry's weight is its share of the total, so counts 3 and 1 give weights 0.75 and
        /// 0.25, and the chosen index maps back to that entry's PetType. The capture branch calls
        /// this only when the total is above zero.
        /// </summary>
        public static int GetRandomPetType(List<PET_MAP_XYZ> petList) {
            List<float> areas = new List<float>();
            int total = GetPetsCount( petList );

            petList.ForEach( info => {
                areas.Add( (float) info.PetNum * 1f / (float) total );
            } );

            int index = Utils.GetRandomIndexByDifferentWeight( areas );
            return (int) petList[index].PetType;
        }
        /// <summary>
        /// Logs each entry's type and count on a single line.
        /// </summary>
        private void PrintXYZList(List<PET_MAP_XYZ> list) {
            StringBuilder sb = new StringBuilder("PET_MAP_XYZ => ");
            list.ForEach( item => {
                sb.AppendFormat( "[type:{0} num:{1}]" , item.PetType , item.PetNum );
            } );
            Debuger.Log( sb.ToString() );
        }

        public override void onCatchPet(String arg1, UInt32 arg2, UInt32 arg3, UInt32 arg4) {
            Debuger.LogFormat( "onCatchPet:{0} petType:{1} awardType:{2} awardNum:{3}" , arg1 , arg2 , arg3 , arg4 );
            // Any text other than the success string is passed on as the failure reason.
            bool success = arg1 == "成功";
            string reason = string.Empty;
            if ( !success ) {
                reason = arg1;
            }
            //可能会赠送奖励
            bool hasPayback = arg3 != 0;
            AwardType awardType = (AwardType) (int) arg3;
            double count = GameTool.ChangeMonkeyValue( (int) arg3 , arg4 );
            Debuger.LogFormat( "success:{0} hasPayback:{1} awardType:{2} count:{3}" , success , hasPayback , awardType , count );
            TMessage.Notify( new CapturePetRespMsg() {
                succ = success ,
                reason = reason ,
                hasPayback = hasPayback ,
                awardType = awardType ,
                count = count
            } );
        }
        #endregion


        //Comunition
        public override void onAward(UInt32 arg1, UInt32 arg2) {
            Debuger.LogFormat( "onAward() type:{0} num:{1}" , arg1 , arg2 );
            // The converted award is added to GameService.state.cachedMessages instead of being
            // notified here.
            var msg = new ECoinAwardAfterCapture() { count = GameTool.ChangeMonkeyValue( (int) arg1 , arg2 ) };
            GameService.state.cachedMessages.Add<ECoinAwardAfterCapture>( msg );
        }
    }
}
