/*
 * Places a 3D pet in the farm scene when a CreateFarmPetMsg arrives, and forwards clicks on those
 * pets. The create handler skips isKYTB models and takes a controller from the pool for the pet
 * type, then binds the model. It adds a UI widget only on the player's own home. It then parents
 * the pet at a random spot and puts the pet and all its children on the fence3dpet layer. Update
 * raycasts against only that layer, and drops clicks while the AR view or any function panel is
 * open.
 */
using UnityEngine;
using CoreFramework;
using LuaInterface;

/// <summary>
/// 场景内所有宠物统一的Behavior
/// </summary>
public class FenceManager : MonoBehaviour {

    /// <summary>
    /// 场景内2D宠物的父物体
    /// </summary>
    public GameObject petRoot;

	void Awake () { }

    private void OnEnable()
    {
        TMessage.AddListener<CreateFarmPetMsg>(CreateFencePet);
    }

    private void OnDisable()
    {
        TMessage.RemoveListener<CreateFarmPetMsg>(CreateFencePet);
    }

    /// <summary>
    /// 创建2D宠物
    /// </summary>
    private void CreateFencePet(CreateFarmPetMsg msg)
    {
        if(msg.model.isKYTB)
        {
            return;
        }
        // Random position inside a 5 by 5 square centred on the origin: Random.value in [0,1] maps
        // to [-2.5, 2.5], so 0.2 gives 0.2*5-2.5 = -1.5.
        float width = 2.5f;
        float height = 2.5f;
        // 随机坐标
        float randX = Random.value * width * 2 - width;
        float randZ = Random.value * height * 2 - height;
        // Random yaw in degrees, from 0 to 360, used as the Y Euler angle.
        float randTime = Random.value * 360;

        PetModel model = msg.model;
        // 构造宠物数据
        Vector3 petPos = new Vector3(randX, 0.3f, randZ + 0);
        Vector3 petDir = new Vector3(0, randTime, 0);
        PetController petController = ResMgr.Instance.petPoolMap[model.petType].GetElement();

        // Marks the model as placed in the fence scene before it is bound and shown.
        model.behaviourScenery = BehaviourScenery.fence;
        petController.BindModel(model);


        // 创建UI宠物
        if (GameService.state.isSelfHome)
        {
            FencePetUIController fenceUIItem = FenceUIManager.Instance.petUIControllerPools.GetElement();
            fenceUIItem.BindModel(model);
        }
        

        model.NotifyChange(NotifyViewType.show);
        // 设置坐标 
        Transform petTransform = petController.transform;
        // Puts the pet at (randX, 0.3, randZ) under petRoot, with the random yaw and a quarter
        // scale.
        petTransform.SetParent(petRoot, new Vector3(randX, 0.3f, randZ), Quaternion.Euler(petDir), Vector3.one * 0.25f);

        // test宠物射线检测时只响应到宠物
        int layer0 = LayerMask.NameToLayer("fence3dpet");
        petTransform.gameObject.layer = layer0;
        // Children get the layer too, because the Update raycast masks on fence3dpet and a
        // collider on a child with another layer would not be hit.
        petTransform.ForAllChild((Transform child) => {
            child.gameObject.layer = layer0;
        });
    }


    // 父方发起的3D碰撞检测
    void Update()
    {
        if (ARView.isShowing)
        {
            return;
        }
        if (Input.GetMouseButtonDown(0))
        {
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            RaycastHit rayhit;
            if (Physics.Raycast(ray, out rayhit, 10000, LayerMask.GetMask("fence3dpet")))
            {
                if (ViewManager.instance.CheckAnyFunctionPanelOpen())
                {
                    return;
                }
                Debuger.Log("Camera raycast:" + rayhit.transform.name);
                // DontRequireReceiver means a hit object with no OnPetClick handler raises no
                // error.
                rayhit.transform.SendMessage("OnPetClick", SendMessageOptions.DontRequireReceiver);
            }
        }
    }

}
