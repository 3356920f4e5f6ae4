/*
 * A debug helper that lays grids of marker objects over renderer bounds and draws a wireframe box
 * around this object's bounds. GetPointLocalPos spreads horizontalNum rows by verticaNum columns
 * of cell-centred points across a size. The CreatChild context menu places such a grid on this
 * object, and the A key places a 5×1 grid on tra and a 3×3 grid on each of tra's children. Holding
 * the left mouse button draws the bounds box with the LineRenderer; holding the right button hides
 * it.
 */
using System.Collections.Generic;
using UnityEngine;

public class EvePoint : MonoBehaviour
{

    public Material Mater1;//一个临时的材质
    public LineRenderer line;//用来划线的组件
    public Transform tra;//目标物体
    /// <summary>
    /// Holds the grid from the most recent GetPointLocalPos call; each new call replaces it.
    /// </summary>
    List<Vector3> testPoint;
    /// <summary>
    /// Template for markers; creatChild replaces it with a new empty GameObject, so later A-key
    /// markers are copies of whatever it holds then.
    /// </summary>
    public GameObject prefab;

    public bool IsShowMesh;//是否显示子网格
    Vector3 originRot;//初始朝向
    /// <summary>
    /// Row and column counts that creatChild passes to GetPointLocalPos.
    /// </summary>
    public int parhorizontal;
    public int parVerticalNum;
    public int childHorizontal;
    public int childVerticalNum;

    /// <summary>
    /// Scratch values overwritten on each loop step of GetPointLocalPos.
    /// </summary>
    float yValue;
    float xValue;


    void Start()
    {
        Debug.Log(GetComponent<Renderer>().bounds.size);
        line.enabled = false;//先关闭划线的组件
    }
    [ContextMenu("CreatChild")]
    void creatChild()
    {

        prefab = new GameObject();

        // Rotation is zeroed while measuring, so the world-space renderer bounds match the
        // unrotated object, and it is restored at the end.
        originRot = transform.eulerAngles;
        transform.eulerAngles = Vector3.zero;
        testPoint = GetPointLocalPos(GetComponent<Renderer>().bounds.size, parhorizontal, parVerticalNum);

        for (int i = 0; i < testPoint.Count; i++)
        {
            Transform pre = Instantiate(prefab, transform).transform;
            // InverseTransformVector turns the world-sized offset into local units, undoing the
            // object's scale so markers land on its bounds.
            pre.localPosition = transform.InverseTransformVector(testPoint[i]);
        }

        transform.eulerAngles = originRot;
    }

    void Update()
    {

        // Redrawn every frame the button is held, so the box follows the bounds while they change.
        if (Input.GetMouseButton(0))
        {
            DrawCube(GetComponent<Renderer>().bounds, Mater1, true);
        }

        if (Input.GetMouseButton(1))
        {
            DrawCube(GetComponent<Renderer>().bounds, Mater1, false);
        }


       //杯子点个数
        if (Input.GetKeyDown(KeyCode.A))
        {
            // Measures tra's world bounds as they are, without zeroing its rotation as creatChild
            // does.
            testPoint = GetPointLocalPos(tra.GetComponent<Renderer>().bounds.size,5,1);

            for (int i = 0; i < testPoint.Count; i++)
            {
                Transform pre = Instantiate(prefab, tra).transform;
                pre.localPosition = tra.InverseTransformVector(testPoint[i]);
            }
            //底盘点个数
            Vector3 BoundsSize = new Vector3(tra.GetComponent<Renderer>().bounds.size.x, tra.GetComponent<Renderer>().bounds.size.y / 5, tra.GetComponent<Renderer>().bounds.size.z);

            testPoint = GetPointLocalPos(BoundsSize, 3, 3);

            // The same 3×3 grid goes under every direct child of tra, converted through each
            // child's own transform.
            for (int j = 0; j < tra.childCount; j++)
            {
                for (int i = 0; i < testPoint.Count; i++)
                {
                    Transform pre = Instantiate(prefab, tra.GetChild(j)).transform;
                    pre.localPosition = tra.GetChild(j).InverseTransformVector(testPoint[i]);
                }
            }
        }
    }


    /// <summary>
    /// Builds the eight corners from the bounds and threads them into one 16-point line that
    /// circles the bottom face, rises to circle the top face, then retraces edges to reach the
    /// other three verticals, covering all twelve edges.
    /// </summary>
    private void DrawCube(Bounds bound, Material mat,bool DrawOrDel)//Bounds是一个包围盒，里面存储了物体的方位尺寸信息
    {
        Vector3 center=bound.center;//用包围盒找到物体中心点
        Vector3 halfSize = bound.size / 2;//包围盒找到物体边长
        Vector3 x1 = center + halfSize;//得到一个对角点
        Vector3 x2 = center - halfSize;//得到另一个对角点
        Vector3 x3 = new Vector3(x2.x, x1.y, x2.z);
        Vector3 x4 = new Vector3(x2.x, x1.y, x1.z);
        Vector3 x5 = new Vector3(x1.x, x1.y, x1.z);
        Vector3 x6 = new Vector3(x1.x, x1.y, x2.z);
        Vector3 x7 = new Vector3(x2.x, x2.y, x2.z);
        Vector3 x8 = new Vector3(x2.x, x2.y, x1.z);
        Vector3 x9 = new Vector3(x1.x, x2.y, x1.z);
        Vector3 x10 = new Vector3(x1.x, x2.y, x2.z);//得到包围盒八个角的坐标
        // With false the line is only disabled; the positions below are still written.
        if (DrawOrDel)
        {
            line.enabled = true;//开启一个划线组件
            line.material = mat;//赋予一个材质
        }
        else
        {
            line.enabled = false;//关闭划线组件
        }
        line.SetVertexCount(16);//设置顶点的个数
        line.SetWidth(0.01f, 0.01f);//设置宽度
        line.SetPosition(0, x8);//设置每个顶点的坐标
        line.SetPosition(1, x9);
        line.SetPosition(2, x10);
        line.SetPosition(3, x7);
        line.SetPosition(4, x8);
        line.SetPosition(5, x4);
        line.SetPosition(6, x5);
        line.SetPosition(7, x6);
        line.SetPosition(8, x3);
        line.SetPosition(9, x4);
        line.SetPosition(10, x3);
        line.SetPosition(11, x7);
        line.SetPosition(12, x10);
        line.SetPosition(13, x6);
        line.SetPosition(14 , x5 );
        line.SetPosition(15, x9);
    }






    //杯子点计算
    List<Vector3> GetPointLocalPos(Transform meshTra ,int horizontalNum,int verticaNum)
    {

        List<Vector3> ret = new List<Vector3>(); 
        Vector3 boundsSize=meshTra.GetComponent<Mesh>().bounds.size;



        for (int i = 0; i < horizontalNum; i++)
        {
            // Rows run top to bottom at cell centres: with height 2 and 4 rows, y is 0.75, 0.25,
            // -0.25, -0.75. Points lie on the front face at half the depth.
            yValue = (boundsSize.y/2) - (boundsSize.y / horizontalNum) * (i + 0.5f);

            for (int j = 0; j < verticaNum; j++)
            {
                xValue = (boundsSize.x/2) - (boundsSize.x / verticaNum) * (j + 0.5f);

                ret.Add(new Vector3(xValue,yValue,boundsSize.z/2));
            }
        }

        return ret;
    }

    //底盘点计算
    List<Vector3> GetPointLocalPos(Vector3 boundsSize, int horizontalNum, int verticaNum)
    {

        // Same grid as the Transform overload, but the size is passed in and all points lie on the
        // z = 0 plane.
        List<Vector3> ret = new List<Vector3>();
      


        // A row or column count of 0 returns an empty list, since the loop body never runs and no
        // division happens.
        for (int i = 0; i < horizontalNum; i++)
        {
            yValue = (boundsSize.y / 2) - (boundsSize.y / horizontalNum) * (i + 0.5f);

            for (int j = 0; j < verticaNum; j++)
            {
                // Columns run from +x to -x: with width 3 and 3 columns, x is 1, 0, -1.
                xValue = (boundsSize.x / 2) - (boundsSize.x / verticaNum) * (j + 0.5f);

                ret.Add(new Vector3(xValue, yValue, 0));
            }
        }

        return ret;
    }
}
