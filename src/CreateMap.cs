/*
 * Builds an endless downhill road as a spline and trims it as the camera moves down. Each road
 * piece adds points by stepping a scratch transform away from the node at the spline's highest
 * index, lowering each point by a tenth of its step length, and sometimes dropping a pooled
 * diamond onto the road. The bent mesh and its collider are then rebuilt. FixedUpdate adds a
 * random piece when the camera comes within 8.5 units in height of that node, and removes the
 * index-0 node once it rises above the camera. InitAll must run first: it creates the scratch
 * object, resets the spline to four straight nodes and lays five starting pieces.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using PathologicalGames;//for POOL

public class CreateMap : MonoBehaviour
{
    /// <summary>
    /// Set by the last instance to run Awake; other scripts reach this component through it.
    /// </summary>
    public static CreateMap _instance;


    public Spline spline;
    public SplineMesh splineMesh;
    public MeshRenderer meshRender;
    /// <summary>
    /// Percent chance that a diamond spawns with each new point, compared in AddNewPoint against a
    /// random whole number from 0 to 99: 25 gives 25%, 0 never spawns one, and 100 or more always
    /// does.
    /// </summary>
    public float fCreateDiamondChance;

    /// <summary>
    /// Previous generated point; its y is the base from which the next point's height is lowered.
    /// </summary>
    Vector3 oldVec;
    Vector3 Newvec;
    Vector3 vecTempStart, vecTempEnd;
    float fX, fY, fZ;
    float fLevelAddX, fLevelAddZ;
    //一体道路
    GameObject objTemp;
    /// <summary>
    /// Holds the index-0 node's GameObject between taking it off the spline and destroying it.
    /// </summary>
    GameObject objRemoveNodeUse;
    //U道路
    float fURoadInOutLenght;


    long lCreateCount;
    bool bGetFirstPos;
    Transform transFirstObj, transTemp;
    /// <summary>
    /// transCreateCheckFirstObj is the highest-index node, watched to decide when to extend;
    /// transDelCheckEndObj is the index-0 node, watched to decide when to trim.
    /// </summary>
    Transform transCreateCheckFirstObj, transDelCheckEndObj;

    float fTemp;

    private void Awake()
    {
        _instance = this;
    }

    private void FixedUpdate()
    {
        // Stops both extending and trimming once the game is over.
        if (GameRunManager.bGameOver)
        {
            return;
        }

        if (transCreateCheckFirstObj != null)
        {
            // Extends when the height gap is at most 8.5. For example, camera y -20 and node y -27
            // gives a gap of 7, so a piece is added.
            if (
                Mathf.Abs(Camera.main.transform.position.y - transCreateCheckFirstObj.position.y) <= 8.5f
                )
            {
                CreateRoad();
            }
        }
        if (transDelCheckEndObj != null)
        {
            // Trims once the index-0 node is more than 1 unit above the camera. Clearing the
            // reference makes the next FixedUpdate fetch the new index-0 node, so at most one node
            // goes every two physics steps.
            if (transDelCheckEndObj.position.y > Camera.main.transform.position.y + 1)
            {
                RemoveLastNode();
                transDelCheckEndObj = null;
            }   
        }
        else {
            transDelCheckEndObj = GetLastNodeObj();
        }
    }

    #region
    public void InitAll()
    {
        // Cleared so the trim check re-reads the index-0 node after the reset.
        transDelCheckEndObj = null;
        if (objTemp == null)
        {
            objTemp = new GameObject();
        }
        // Removes index-0 nodes until four remain; those four are then laid out straight along
        // local z from -5 to 5.
        RemoveAllNodes();
        spline.SplineNodes[0].transform.localPosition = new Vector3(0, 0, -5);
        spline.SplineNodes[1].transform.localPosition = new Vector3(0, 0, -2.5f);
        spline.SplineNodes[2].transform.localPosition = new Vector3(0, 0, 2.5f);
        spline.SplineNodes[3].transform.localPosition = new Vector3(0, 0, 5);

        // The highest-index node becomes the height base for the first generated piece.
        oldVec = GetFirstNodePos();
        CreateStartRoad();
    }

    public void MapNewGame()
    {
        InitAll();
    }
    /// <summary>
    /// Switches the road renderer between the two road materials held by GameRunManager.
    /// </summary>
    public void ShowAlphaMat()
    {
        meshRender.material = GameRunManager._instance.matUseRoadAlpha;
    }
    public void ShowNoamalMat()
    {
        meshRender.material = GameRunManager._instance.matUseRoadNomal;
    }
    #endregion
    #region 随机创建道路
    void CreateRoad()
    {
        // n is a whole number from 0 to 99. The bands are 0–40 for a random bend (41%) and 4% for
        // each level of each shaped piece, except level 3 of the 180 piece (73–75) at 3%, which
        // totals 100.
        int n = UnityEngine.Random.Range(0, 100);
        if (n <= 40)
        {
            CreateRndRoad();
        }
        else if (n <= 44)
        {
            Create360Road(1);
        }
        else if (n <= 48)
        {
            Create360Road(2);
        }
        else if (n <= 52)
        {
            Create360Road(3);
        }
        else if (n <= 56)
        {
            Create270Road(1);
        }
        else if (n <= 60)
        {
            Create270Road(2);
        }
        else if (n <= 64)
        {
            Create270Road(3);
        }
        else if (n <= 68)
        {
            Create180Road(1);
        }
        else if (n <= 72)
        {
            Create180Road(2);
        }
        else if (n <= 75)
        {
            Create180Road(3);
        }
        else if (n <= 79)
        {
            Create90Road(1);
        }
        else if (n <= 83)
        {
            Create90Road(2);
        }
        else if (n <= 87)
        {
            Create90Road(3);
        }
        else if (n <= 91)
        {
            CreateURoad(1);
        }
        else if (n <= 95)
        {
            CreateURoad(2);
        }
        else
        {
            CreateURoad(3);
        }
        // The new highest-index node becomes the extension trigger that FixedUpdate watches.
        transCreateCheckFirstObj = GetFirstNodeObj();

        // Mesh and collider are rebuilt after the points change, so physics queries such as
        // RoleBody's linecast find the new road.
        splineMesh.UpdateMesh();
        GetComponent<MeshCollider>().sharedMesh = splineMesh.BentMesh;
    }
    #endregion
    #region 初始化道路
    void CreateStartRoad()
    {
        // Five pieces give the car road ahead before FixedUpdate begins extending on its own.
        for (int i = 0; i < 5; i++)
        {
            CreateRoad();
        }
        splineMesh.UpdateMesh();
        GetComponent<MeshCollider>().sharedMesh = splineMesh.BentMesh;
    }
    #endregion

    #region 创建360度道路

    /// <summary>
    /// Adds ten points. The first and last go straight on by 1.5 times the level size, and the
    /// eight between step ahead and sideways by the level size, so the repeated sideways steps bend
    /// the road. Level gives 0.5, 1 or 1.5; any other value keeps the size left by the previous
    /// piece.
    /// </summary>
    void Create360Road(int Level)
    {
        switch (Level)
        {
            case 1://50
                fLevelAddX = 0.5f;
                fLevelAddZ = 0.5f;
                break;
            case 2://100
                fLevelAddX = 1f;
                fLevelAddZ = 1f;
                break;
            case 3://150
                fLevelAddX = 1.5f;
                fLevelAddZ = 1.5f;
                break;
        }

        for (int i = 0; i < 10; i++)
        {
            // Each step starts from the node at the highest index.
            objTemp.transform.position = GetFirstNodePos();
            vecTempStart = objTemp.transform.position;

            if (i == 0)
            {
                // Facing a point near the spline's end and then moving along negative forward
                // carries the scratch object away from that point, continuing the road's
                // direction.
                objTemp.transform.LookAt(spline.GetPositionOnSpline(0.9999f));
                objTemp.transform.Translate(objTemp.transform.forward * -1f * fLevelAddX * 1.5f, Space.World);
            }
            else if (i == 9)
            {
                objTemp.transform.LookAt(spline.GetPositionOnSpline(0.9999f));
                objTemp.transform.Translate(objTemp.transform.forward * -1f * fLevelAddX * 1.5f, Space.World);
            }
            else
            {
                objTemp.transform.LookAt(spline.GetPositionOnSpline(0.9999f));
                objTemp.transform.Translate(objTemp.transform.forward * -1f * fLevelAddX, Space.World);
                // Forward and right are perpendicular unit vectors, so a middle step at level 2
                // covers √2 ≈ 1.414 units.
                objTemp.transform.Translate(objTemp.transform.right * -1f * fLevelAddX, Space.World);
            }
            Newvec = objTemp.transform.position;

            vecTempEnd = objTemp.transform.position;
            // Height is lowered by a tenth of the step length, measured from the previous point. A
            // level-2 middle step of 1.414 lowers y by about 0.141, and a level-2 end step of 1.5
            // lowers it by 0.15.
            fY = oldVec.y - Vector3.Distance(vecTempStart, vecTempEnd) * 0.1f;
            Newvec.y = fY;
            AddNewPoint(Newvec);
            oldVec = Newvec;
        }
    }

    #endregion

    #region 创建270度道路

    /// <summary>
    /// Same stepping as Create360Road but with eight points, six of them bending.
    /// </summary>
    void Create270Road(int Level)
    {
        switch (Level)
        {
            case 1://50
                fLevelAddX = 0.5f;
                fLevelAddZ = 0.5f;
                break;
            case 2://100
                fLevelAddX = 1f;
                fLevelAddZ = 1f;
                break;
            case 3://150
                fLevelAddX = 1.5f;
                fLevelAddZ = 1.5f;
                break;
        }

        for (int i = 0; i < 8; i++)
        {
            objTemp.transform.position = GetFirstNodePos();
            vecTempStart = objTemp.transform.position;

            if (i == 0)
            {
                objTemp.transform.LookAt(spline.GetPositionOnSpline(0.9999f));
                objTemp.transform.Translate(objTemp.transform.forward * -1f * fLevelAddX * 1.5f, Space.World);
            }
            else if (i == 7)
            {
                objTemp.transform.LookAt(spline.GetPositionOnSpline(0.9999f));
                objTemp.transform.Translate(objTemp.transform.forward * -1f * fLevelAddX * 1.5f, Space.World);
            }
            else
            {
                objTemp.transform.LookAt(spline.GetPositionOnSpline(0.9999f));
                objTemp.transform.Translate(objTemp.transform.forward * -1f * fLevelAddX, Space.World);
                objTemp.transform.Translate(objTemp.transform.right * -1f * fLevelAddX, Space.World);
            }

            Newvec = objTemp.transform.position;
            vecTempEnd = objTemp.transform.position;
            fY = oldVec.y - Vector3.Distance(vecTempStart, vecTempEnd) * 0.1f;
            Newvec.y = fY;
            AddNewPoint(Newvec);
            oldVec = Newvec;
        }
    }

    #endregion

    #region 创建180度道路

    /// <summary>
    /// Same stepping as Create360Road but with six points, four of them bending.
    /// </summary>
    void Create180Road(int Level)
    {
        switch (Level)
        {
            case 1://50
                fLevelAddX = 0.5f;
                fLevelAddZ = 0.5f;
                break;
            case 2://100
                fLevelAddX = 1f;
                fLevelAddZ = 1f;
                break;
            case 3://150
                fLevelAddX = 1.5f;
                fLevelAddZ = 1.5f;
                break;
        }

        for (int i = 0; i < 6; i++)
        {
            objTemp.transform.position = GetFirstNodePos();
            vecTempStart = objTemp.transform.position;

            if (i == 0)
            {
                objTemp.transform.LookAt(spline.GetPositionOnSpline(0.9999f));
                objTemp.transform.Translate(objTemp.transform.forward * -1f * fLevelAddX * 1.5f, Space.World);
            }
            else if (i == 5)
            {
                objTemp.transform.LookAt(spline.GetPositionOnSpline(0.9999f));
                objTemp.transform.Translate(objTemp.transform.forward * -1f * fLevelAddX * 1.5f, Space.World);
            }
            else
            {
                objTemp.transform.LookAt(spline.GetPositionOnSpline(0.9999f));
                objTemp.transform.Translate(objTemp.transform.forward * -1f * fLevelAddX, Space.World);
                objTemp.transform.Translate(objTemp.transform.right * -1f * fLevelAddX, Space.World);
            }

            Newvec = objTemp.transform.position;
            vecTempEnd = objTemp.transform.position;
            fY = oldVec.y - Vector3.Distance(vecTempStart, vecTempEnd) * 0.1f;
            Newvec.y = fY;
            AddNewPoint(Newvec);
            oldVec = Newvec;
        }
    }
    #endregion

    #region 创建90度道路

    /// <summary>
    /// Same stepping as Create360Road but with four points, two of them bending.
    /// </summary>
    void Create90Road(int Level)
    {
        switch (Level)
        {
            case 1://50
                fLevelAddX = 0.5f;
                fLevelAddZ = 0.5f;
                break;
            case 2://100
                fLevelAddX = 1f;
                fLevelAddZ = 1f;
                break;
            case 3://150
                fLevelAddX = 1.5f;
                fLevelAddZ = 1.5f;
                break;
        }

        for (int i = 0; i < 4; i++)
        {
            objTemp.transform.position = GetFirstNodePos();
            vecTempStart = objTemp.transform.position;

            if (i == 0)
            {
                objTemp.transform.LookAt(spline.GetPositionOnSpline(0.9999f));
                objTemp.transform.Translate(objTemp.transform.forward * -1f * fLevelAddX * 1.5f, Space.World);
            }
            else if (i == 3)
            {
                objTemp.transform.LookAt(spline.GetPositionOnSpline(0.9999f));
                objTemp.transform.Translate(objTemp.transform.forward * -1f * fLevelAddX * 1.5f, Space.World);
            }
            else
            {
                objTemp.transform.LookAt(spline.GetPositionOnSpline(0.9999f));
                objTemp.transform.Translate(objTemp.transform.forward * -1f * fLevelAddX, Space.World);
                objTemp.transform.Translate(objTemp.transform.right * -1f * fLevelAddX, Space.World);
            }

            Newvec = objTemp.transform.position;
            vecTempEnd = objTemp.transform.position;
            fY = oldVec.y - Vector3.Distance(vecTempStart, vecTempEnd) * 0.1f;
            Newvec.y = fY;
            AddNewPoint(Newvec);
            oldVec = Newvec;
        }
    }
    #endregion

    #region 创建U道路

    /// <summary>
    /// Six points with four bending steps, like Create180Road, but the straight entry and exit legs
    /// are the level size times a random length. For example, level 2 with length 4 gives legs of 4
    /// units.
    /// </summary>
    void CreateURoad(int Level)
    {
        switch (Level)
        {
            case 1://50
                fLevelAddX = 0.5f;
                fLevelAddZ = 0.5f;
                break;
            case 2://100
                fLevelAddX = 1f;
                fLevelAddZ = 1f;
                break;
            case 3://150
                fLevelAddX = 1.5f;
                fLevelAddZ = 1.5f;
                break;
        }

        // The integer overload of Random.Range excludes the upper bound, so the length is 3, 4 or
        // 5.
        fURoadInOutLenght = UnityEngine.Random.Range(3, 6);

        for (int i = 0; i < 6; i++)
        {
            objTemp.transform.position = GetFirstNodePos();
            vecTempStart = objTemp.transform.position;

            if (i == 0)
            {
                objTemp.transform.LookAt(spline.GetPositionOnSpline(0.9999f));
                objTemp.transform.Translate(objTemp.transform.forward * -1f * fLevelAddX * fURoadInOutLenght, Space.World);
            }
            else if (i == 5)
            {
                objTemp.transform.LookAt(spline.GetPositionOnSpline(0.9999f));
                objTemp.transform.Translate(objTemp.transform.forward * -1f * fLevelAddX * fURoadInOutLenght, Space.World);
            }
            else
            {
                objTemp.transform.LookAt(spline.GetPositionOnSpline(0.9999f));
                objTemp.transform.Translate(objTemp.transform.forward * -1f * fLevelAddX, Space.World);
                objTemp.transform.Translate(objTemp.transform.right * -1f * fLevelAddX, Space.World);
            }

            Newvec = objTemp.transform.position;
            vecTempEnd = objTemp.transform.position;
            fY = oldVec.y - Vector3.Distance(vecTempStart, vecTempEnd) * 0.1f;
            Newvec.y = fY;
            AddNewPoint(Newvec);
            oldVec = Newvec;
        }
    }

    #endregion

    #region 创建随机弯道
    /// <summary>
    /// Adds one point, 2–4 units ahead and 2–4 units sideways, each drawn separately. For example,
    /// 3 and 4 give a step of 5 units and lower the height by 0.5.
    /// </summary>
    void CreateRndRoad()
    {
        objTemp.transform.position = GetFirstNodePos();
        vecTempStart = objTemp.transform.position;

        objTemp.transform.LookAt(spline.GetPositionOnSpline(0.9999f));
        objTemp.transform.Translate(objTemp.transform.forward * -1f * UnityEngine.Random.Range(2, 5), Space.World);
        objTemp.transform.Translate(objTemp.transform.right * -1f * UnityEngine.Random.Range(2, 5), Space.World);

        Newvec = objTemp.transform.position;

        vecTempEnd = objTemp.transform.position;
        fY = oldVec.y - Vector3.Distance(vecTempStart, vecTempEnd) * 0.1f;
        Newvec.y = fY;
        AddNewPoint(Newvec);
        oldVec = Newvec;
    }
    #endregion
    #region 创建钻石
    void RndCreateDiamond(Vector3 vecPos, Vector3 vecLookPos)
    {
        // Takes a diamond from the shared pool, which PoolsManager.InitPool must already have
        // looked up.
        Transform transDiamond = PoolsManager.POOL_OBJS.Spawn(PoolNames.Item_Diamond, vecPos, Quaternion.identity);
        transDiamond.LookAt(vecLookPos);
        transDiamond.GetComponent<Diamond>().ChangePos();
    }

    #endregion

    #region 增加点位
    void AddNewPoint(Vector3 newVecPos)
    {
        GameObject newNode = spline.AddSplineNode();
        newNode.transform.parent = transform;
        // Parented first and then given a world position, so the point lands exactly at newVecPos
        // whatever this object's transform is.
        newNode.transform.position = newVecPos;
        
        if (UnityEngine.Random.Range(0,100) < fCreateDiamondChance)
        {
            // Placed at spline parameter 0.8 and turned toward the point at 0.801 just beyond it,
            // so the diamond lines up with the road there.
            RndCreateDiamond(spline.GetPositionOnSpline(0.8f), spline.GetPositionOnSpline(0.801f));
        }
    }
    #endregion


    /// <summary>
    /// Returns the node at the highest index, the one that generation steps from and that
    /// FixedUpdate watches for extending.
    /// </summary>
    Transform GetFirstNodeObj()
    {
        return spline.SplineNodes[spline.SplineNodes.Length - 1].transform;
    }
    Vector3 GetFirstNodePos()
    {
        return spline.SplineNodes[spline.SplineNodes.Length - 1].transform.position;
    }

    #region 节点

    /// <summary>
    /// True when the spline has at least one node.
    /// </summary>
    bool IsCanGetLastNode() {
        if (spline.SplineNodes.Length < 1)
        {
            return false;
        }
        return true;
    }
    /// <summary>
    /// Returns the node at index 0, the one RemoveLastNode takes away and FixedUpdate watches for
    /// trimming.
    /// </summary>
    Transform GetLastNodeObj()
    {
        return spline.SplineNodes[0].transform;
    }
    Vector3 GetLastNodePos()
    {
        return spline.SplineNodes[0].transform.position;
    }

    void RemoveAllNodes()
    {
        // Keeps the four highest-index nodes, since RemoveLastNode takes index 0.
        while (spline.SplineNodes.Length > 4)
        {
            RemoveLastNode();
        }
    }
    void RemoveLastNode()
    {
        if (spline.SplineNodes.Length < 1)
        {
            return;
        }
        // Kept before removal so the GameObject can still be destroyed after the spline drops the
        // node.
        objRemoveNodeUse = spline.SplineNodes[0].gameObject;
        spline.RemoveSplineNode(spline.SplineNodes[0]);
        Destroy(objRemoveNodeUse);
    }
    #endregion

    Vector3 GetCreatePos()
    {
        // Point at spline parameter 0.8, lifted 1 unit.
        Vector3 vecTemp = spline.GetPositionOnSpline(0.8f);
        vecTemp = new Vector3(vecTemp.x, vecTemp.y + 1f, vecTemp.z);
        return vecTemp;
    }
    Vector3 GetRoadLigthCreatePos()
    {
        // Both this point at 0.8 and its look-at target at 0.81 are lowered by 0.1, so an object
        // aimed from one to the other faces along the road at the road's tilt.
        Vector3 vecTemp = spline.GetPositionOnSpline(0.8f);
        vecTemp = new Vector3(vecTemp.x, vecTemp.y - 0.1f, vecTemp.z);
        return vecTemp;
    }
    Vector3 GetRoadLigthLookAt()
    {
        Vector3 vecTemp = spline.GetPositionOnSpline(0.81f);
        vecTemp = new Vector3(vecTemp.x, vecTemp.y - 0.1f, vecTemp.z);
        return vecTemp;
    }
}
