/*
 * Fills a 7-column by 6-row grid with values from {2, 4, 8, 16}, so that no cell equals its left
 * or lower neighbour. It then places one matching prefab per cell under container. LoadAssets must
 * run before CreateCells, because sprites is filled in seed order.
 */
using UnityEngine;
using System.Collections.Generic;

public class TestGame : MonoBehaviour
{
    public GameObject container;
    private const int Col=7;
    private const int Row=6;
    private const float Width=1.02f;
    private const float Heigh=1.02f;
    private int[,] map=new int[Col,Row];
    private int[] seed={2,4,8,16};
    private List<GameObject> sprites=new List<GameObject>();
    void Start()
    {
        LoadAssets();
        CreateList();
        CreateCells();
    }

    void LoadAssets()
    {
        for(var i=0;i<seed.Length;i++){
            sprites.Add(Resources.Load<GameObject>("cell/"+seed[i]));
        }
    }

    void CreateList()
    {
        for(var i=0;i<Col;i++)
        {
            for(var j=0;j<Row;j++)
            {
                var numbers=new List<int>();
                if(i>0){
                    numbers.Add(map[i-1,j]);
                }
                if(j>0){
                    numbers.Add(map[i,j-1]);
                }

                var seeds=new List<int>();
                for(var m=0;m<seed.Length;m++){
                    if(!numbers.Contains(seed[m])){
                        seeds.Add(seed[m]);
                    }
                }

                // At most two values are excluded, so at least two remain and the list is never
                // empty. For example, with 4 on the left and 8 below, the pick is 2 or 16.
                map[i,j]=seeds[Random.Range(0,seeds.Count)];
            }
        }
    }

    void CreateCells()
    {
        for(var i=0;i<Col;i++)
        {
            for(var j=0;j<Row;j++){
                var n=Listf.IndexOf(seed,map[i,j]);
                var cell=Instantiate(sprites[n]);
                cell.transform.SetParent(container.transform);
                // For example, cell (3, 2) is placed at (3.06, 2.04).
                cell.transform.localPosition=new Vector2(i*Width,j*Heigh);
            }
        }
    }

	void Update()
	{
		
	}
}
