/*
 * Holds one pet's server fields (uuid, item type, end time) plus view state such as its world
 * position, UI state, harvest progress and remaining-time text. Refresh copies a PET_INFO record
 * and always queues a change notification on the main thread. OnClick uses uiState either to send
 * a harvest request to the server or to toggle the countdown display.
 */
using System.Collections.Generic;
using CoreFramework;
using UnityEngine;
using System;
    
public class PetModel : Model {
    public UInt64 uuid;
    public int type;         //(itemID)
    public int endTime;

    public BehaviourScenery behaviourScenery;
    public Vector3 worldPos;
    public FencePetUIState uiState;
    public float harvestProgress;
    public string remainTimeStr;

    public PetModel() {}

    public PetType petType {
        get {
            return (PetType)type;
        }
    }

    public PetDesc petDetail {
        get {
            // Searches the pet detail table on every read; the result is not cached.
            return GameService.data.petDetails.Find(detail => type == detail.ID);
        }
    }
    
    public void Refresh(KBEngine.PET_INFO data, NotifyViewType nType = NotifyViewType.update) {
        this.uuid = data.UUID;
        this.type = (int)data.PetType;
        this.endTime = (int)data.Endtime;

        // Unlike LandModel.Refresh, there is no flag here; the notification is always queued.
        Loom.QueueOnMainThread(() => {
            NotifyChange(nType);
        });
    }

    public bool isKYTB {
        get {
            return GameTool.IsKYTB(petType);
        }
    }

    public static List<PetModel> All {
        get {
            return GetAll<PetModel>();
        }
    }

    public void OnClick() {
        Debuger.LogFormat("OnPetClick()  itemid:{0} uiState:{1} uuid:{2}", type, uiState, uuid);
        // The harvest state sends the request without changing uiState. The two countdown states
        // flip between show and hide and notify views, and any other state does nothing.
        if(uiState == FencePetUIState.showHarvest) {
            KBEngine.Account.baseCall.Pet.reqPetHarvest(uuid);
        } else if(uiState == FencePetUIState.showCountdown) {
            uiState = FencePetUIState.hideCountdown;
            NotifyChange(NotifyViewType.update);
            return;
        } else if(uiState == FencePetUIState.hideCountdown) {
            uiState = FencePetUIState.showCountdown;
            NotifyChange(NotifyViewType.update);
            return;
        }
    }

    public override string ToString()
    {
        return string.Format("[PetModel  uuid:{0} type(itemID):{1} petType:{2} endTime:{3}]",uuid,type,petType,endTime);
    }
}
