/*
 * Drives a pet character from one of two model types. A PetModel chooses a movement behaviour by
 * its scenery, while an ItemModel shows or hides the pet by item count. Movement comes from the
 * fence and road behaviour components looked up in CharView. While a PetModel is held, Update
 * writes the transform position back into the model and notifies its listeners whenever the
 * position changes.
 */
using UnityEngine;

public class PetView : CharView
{
    private PetModel petModel;
    private ItemModel itemPetModel;

    protected override void Start()
    {
        base.Start();
        // Walk and idle both play at 0.3 of normal speed.
        SetAnimSpeed("walk", 0.3f);
        SetAnimSpeed("idle", 0.3f);
    }

    /// <summary>
    /// Only the field matching the passed type is set, and both fields persist across calls, so a
    /// view that has received both types keeps both.
    /// </summary>
    public override void UpdateView(CoreFramework.Model model, NotifyViewType type)
    {
        if (model is PetModel)
        {
            petModel = (PetModel)model;
        }

        if (model is ItemModel)
        {
            itemPetModel = (ItemModel)model;
        }


        if (type == NotifyViewType.show)
        {
            // Both behaviours are disabled first, before the scenery decides which one to start.
            fenceBehaviour.enabled = false;
            if (roadBehaviour)
            {
                roadBehaviour.enabled = false;
            }
            if (petModel != null)
            {
                if (petModel.behaviourScenery == BehaviourScenery.fence)
                {
                    fenceBehaviour.Init(0.3f, 3, 3.4f, BehaviourScenery.fence);
                    fenceBehaviour.Begin();
                }
                else if (petModel.behaviourScenery == BehaviourScenery.ar_capture)
                {
                    fenceBehaviour.Init(10, 0.5f, 25, BehaviourScenery.ar_capture);
                    fenceBehaviour.Begin();
                }
                else if (petModel.behaviourScenery == BehaviourScenery.road)//家和好友的宠物漫游
                {
                    roadBehaviour.Init();
                    roadBehaviour.Begin();
                }
            }

            if (itemPetModel != null)
            {
                // A count of zero or less hides the whole object instead of starting movement.
                if (itemPetModel.num > 0)
                {
                    Debug.LogFormat("PetViewUpdate,showPet:" + itemPetModel.ToString());
                    roadBehaviour.Init();
                    roadBehaviour.Begin();
                }
                else
                {
                    Debug.Log("PetViewUpdate,HidePet:" + itemPetModel.itemId);
                    gameObject.SetActive(false);
                }
            }
        }
        else if (type == NotifyViewType.update)
        {
            // The activeInHierarchy checks keep each transition from repeating. Only a visible pet
            // whose count has dropped to zero or below is hidden, and only a hidden pet whose
            // count has risen above zero is shown.
            if (itemPetModel != null && itemPetModel.num <= 0 && gameObject.activeInHierarchy)
            {
                Debug.Log("PetViewUpdate,HidePet:" + itemPetModel.itemId);
                roadBehaviour.Stop();
                gameObject.SetActive(false);
            }
            if (itemPetModel != null && itemPetModel.num > 0 && !gameObject.activeInHierarchy)
            {
                Debug.LogFormat("PetViewUpdate,showPet:" + itemPetModel.ToString());
                gameObject.SetActive(true);
                roadBehaviour.Init();
                roadBehaviour.Begin();
            }
        }
    }

    private void Update()
    {
        if (petModel == null)
            return;
        // NotifyChange fires only on frames where the position has moved.
        if (petModel.worldPos != transform.position)
        {
            petModel.worldPos = transform.position;
            petModel.NotifyChange();
        }
    }
}
