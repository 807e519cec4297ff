/*
 * Spawns balloons in the golden-mode level from two config rows chosen by difficulty. Entry 0
 * drives small coloured balloons placed on a grid of slots, and entry 1 drives single big balloons
 * placed at random. Awake reads the rows, and Start builds the slot grid and launches one endless
 * coroutine for each kind. Each coroutine waits a random delay, spawns, then starts a fresh copy
 * of itself.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

	public class BalloonController : MonoBehaviour {
		
		/// <summary>
		/// Index 0 holds the normal-balloon settings and index 1 the big-balloon settings.
		/// </summary>
		private BalloonData[] m_ballon=new BalloonData[2];
		/// <summary>
		/// Grid of spawn positions built in Start; RandomIndex picks distinct entries from it.
		/// </summary>
		private List<Vector3> m_indexMap=new List<Vector3>();
		// Use this for initialization
		void Awake () {
			for(int i=0;i<m_ballon.Length;i++){
				// Each difficulty owns two consecutive rows: difficulty 2 gives tmp 2, so rows 2
				// and 3 are read.
				int tmp=(((int)GlobalData.CurGoldenModeDifficulty)-1)*2;
				m_ballon[i]=new BalloonData();
				m_ballon[i].timeDelta_min=ballon.Instance ().getFloat(tmp+i,"timeDelta_min");
				m_ballon[i].timeDelta_max=ballon.Instance().getFloat(tmp+i,"timeDelta_max");
				m_ballon[i].num_min=ballon.Instance().getInt(tmp+i,"num_min");
				m_ballon[i].num_max=ballon.Instance().getInt(tmp+i,"num_max");
				m_ballon[i].speed_min=ballon.Instance().getFloat(tmp+i,"speed_min");
				m_ballon[i].speed_max=ballon.Instance().getFloat(tmp+i,"speed_max");
				m_ballon[i].gold=ballon.Instance().getInt(tmp+i,"gold");
				m_ballon[i].width=ballon.Instance().getInt(tmp+i,"width");
				m_ballon[i].height=ballon.Instance().getInt(tmp+i,"height");
				
			}
		}
		void Start(){
			// In any other mode no grid is built and no coroutine starts.
			if(GlobalLevelData.Instance.CurModeType!=EN_MODETYPE.E_Golden5)
				return;
			
			m_indexMap=SetIndexMap((int)m_ballon[0].width);
			StartCoroutine(InstantiateBallon());
			StartCoroutine(InstantiateBigBallon());
		}
		
		IEnumerator InstantiateBallon(){
			yield return new WaitForSeconds(Random.Range(m_ballon[0].timeDelta_min,m_ballon[0].timeDelta_max));
			// The integer overload of Random.Range excludes its maximum, so num runs from num_min
			// to num_max - 1.
			int num=Random.Range(m_ballon[0].num_min,m_ballon[0].num_max);
			List<int> indexs=RandomIndex(num);
			int count=0;
			while(count<num){
				Vector3 pos=m_indexMap[indexs[count]];
				GameObject bal=ResoucesLoading.Instance.Instantiate(ResoucesLoading.NORMAL_BALLON,pos,Quaternion.identity);
				bal.GetComponent<Balloon>().Initialize(Random.Range(m_ballon[0].speed_min,m_ballon[0].speed_max),(int)m_ballon[0].height);
				bal.renderer.material.color=RandomColor();
				// Integer range from gold-3 to gold+3 inclusive: gold 10 gives 7 to 13.
				bal.GetComponent<BallonDamage>().SetData(Random.Range(m_ballon[0].gold-3,m_ballon[0].gold+4));
				count++;
			}
			
			// A new coroutine takes over from this one, so spawning repeats while the object stays
			// active.
			StartCoroutine(InstantiateBallon());
		}
		
		
		IEnumerator InstantiateBigBallon(){
			yield return new WaitForSeconds(Random.Range(m_ballon[1].timeDelta_min,m_ballon[1].timeDelta_max));
			Vector3 pos=transform.position;
			// The x range is a float range of width/2, rounded down, on each side of the
			// controller; z lies between 2 and 1 units behind it.
			Vector3 finalpos=new Vector3(Random.Range(pos.x-(int)m_ballon[1].width/2,transform.position.x+(int)m_ballon[1].width/2),-4,
			                           Random.Range(transform.position.z-2,transform.position.z-1));
			GameObject bal=ResoucesLoading.Instance.Instantiate(ResoucesLoading.BIG_BALLON,finalpos,Quaternion.identity);
			bal.GetComponent<Balloon>().Initialize(Random.Range(m_ballon[1].speed_min,m_ballon[1].speed_max),(int)m_ballon[1].height);
			bal.GetComponent<BallonDamage>().SetData(Random.Range(m_ballon[1].gold-3,m_ballon[1].gold+4));
			StartCoroutine(InstantiateBigBallon());
		}
		private Color RandomColor(){
			Color color=Color.white;
			// Gives 1 to 5; case 5 yields white, the same as the default.
			int colorIndex=Random.Range(1,6);
			switch(colorIndex){
				case 1:
					color=Color.red;
					break;
				case 2:
					color=Color.green;
					break;
				case 3:
					color=Color.blue;
					break;
				case 4:
					color=Color.yellow;
					break;
				case 5:
					color=Color.white;
					break;
			}
			return color;
		}
		private List<Vector3> SetIndexMap(int _width){
			List<Vector3> list=new List<Vector3>();
			int width=_width;
			int height=3;
			Vector3[,] vv=new Vector3[height,width];
			for(int i=0;i<height;i++){
				for(int j=0;j<width;j++){
					// Example: width 5 gives x offsets -2 to 2 and z offsets -2 to 0, so 15 slots
					// in three rows at height -4.
					vv[i,j]=new Vector3(transform.position.x-width/2+j,-4,transform.position.z-2+i);
					list.Add(vv[i,j]);
				}
			}
			return list;
		}
		private List<int> RandomIndex(int _num){
			List<int> list=new List<int>();
			int[] array=new int[m_indexMap.Count];
			for(int i=0;i<array.Length;i++){
				array[i]=i;
			}
			int tmp;
			// Twenty random swaps of the identity array give a partial shuffle, so the first _num
			// entries are distinct slot indices.
			for(int i=0;i<20;i++){
				int a=Random.Range(0,m_indexMap.Count);
				int b=Random.Range(0,m_indexMap.Count);
				tmp=array[a];
				array[a]=array[b];
				array[b]=tmp;
			}
			for(int i=0;i<_num;i++){
				list.Add(array[i]);
			}
			return list;
		}
}
