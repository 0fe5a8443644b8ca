/*
 * Refreshes the PetView. On deletion it decides on the main thread whether to destroy the pet
 * object or pool it by pet type.
 */
using CoreFramework;
using System;
using UnityEngine;

public class PetController : CharController
{
    protected override void OnModelChanged(NotifyViewType type)
    {
        ViewInstance<PetView>().UpdateView(model, type);
    }

    protected override void OnModelDelete()
    {
        Loom.QueueOnMainThread(() =>
       {
           if (model is PetModel)
           {
               // Pets from the ar_capture scenery are destroyed at once instead of being pooled.
               if ((model as PetModel).behaviourScenery == BehaviourScenery.ar_capture)
               {
                   UnityEngine.Object.DestroyImmediate(this.gameObject);
                   return;
               }
               else
               {
                   // Other pets go back to the pool for their petType, and then CharController
                   // unbinds them and stops their behaviours.
                   MonoSingleton<ResMgr>.Instance.petPoolMap[(model as PetModel).petType].CacheToBackEnd(this);
                   base.OnModelDelete();
               }
           }
           else if (model is ItemModel)
           {
               // An ItemModel is also destroyed immediately. Any other model type leaves the
               // object untouched.
               UnityEngine.Object.DestroyImmediate(this.gameObject);
           }
       }, 0);
    }

    public void OnPetClick()
    {
        (model as PetModel).OnClick();
    }
}
