/*
 * Drives a turret that sweeps its "up" part back and forth in yaw, takes the nearest active enemy
 * and keeps it only while it lies inside an attack sector. It aims and fires through a Shooter.
 * Range and angle come from the item_use table for the current item. Awake creates the default
 * item, and only a cannon with a RightHand child also gets a muzzle effect, a shooter and weapon
 * data. Callers drive it through ChangeCannonState, where Scan must run before Aim or Fire has a
 * target.
 */
using UnityEngine;
using System.Collections.Generic;
using static GameDefine;
public class Cannon : MonoBehaviour {
	
		public Transform m_transform;
		public Transform m_CannonTransform;
		public Transform m_Turrettransform;
		public Transform m_Targettransform;
		public Transform m_scanTarget;
		//扫描过程中四个方向的限制
		public Vector3 m_ScanLimitUD;
		/// <summary>
		/// x and y hold the lowest and highest local yaw the sweep may reach.
		/// </summary>
		public Vector3 m_ScanLimitLF;
		public float m_CurScanAngle;
		private bool m_IsScanTurret = true;
		
		private CannonState m_state;
		
		public bool m_IsCheckedtarget;
		private float m_atkAngle;
		private float m_atkDis;

		public List<Transform> m_AllTargets = new List<Transform>();
		/// <summary>
		/// Sweep direction, +1 or -1, flipped at each limit.
		/// </summary>
		private int m_ScanDir=1;
		
		private Shooter m_shooter;
		private WeaponData m_weaponData;
		private bool m_loaded;
		private LaserOwer m_laserOwner;
		private RightHand m_rhand;
		
		private ItemUseData m_itemData;

		//射手类型	
		private int m_cannonType;
		
		private static string DEFAULT_ITEMID = "801";
		
		public bool Loaded
		{
			set{
				m_loaded=value;
			}
				
			get{
				return m_loaded;
			}
		}
		
		public WeaponData WeaponData{
			get{
				return m_weaponData;	
			}
			set{
				this.m_weaponData=value;
			}
		}
		
		public ItemUseData ItemData{
			set{
				this.m_itemData=value;
			}
			get{
				return this.m_itemData;
			}
		}
		
		public int CannonType{
			set{
				this.m_cannonType=value;
			}
			get{
				return this.m_cannonType;
			}
		}
		
		
		void Awake () {
			m_transform = transform;
			// The cannon type is taken from the object's layer.
			m_cannonType= gameObject.layer;
			m_rhand=GetComponentInChildren<RightHand>();
			
			if(m_rhand){
				GameObject fire=GameObject.Instantiate(Resources.Load("effect/ef_gunfire"),m_rhand.transform.position,m_rhand.transform.rotation) as GameObject;
				
				fire.transform.SetParent(m_rhand.transform);
				fire.transform.localPosition=new Vector3(0,-0.679f,0.09f);
				fire.transform.localRotation=Quaternion.Euler(new Vector3(90f,0,0));
				fire.transform.localScale=Vector3.one;
				m_laserOwner=fire.GetComponentInChildren<LaserOwer>();
				
				
				m_shooter=GetComponentInChildren<Shooter>();
					
			}
			
			
			m_CannonTransform=transform;
			m_Turrettransform=m_CannonTransform.FindChild("m010_cannon/up");
			
			m_Targettransform=null;
			
			SetBehavior();
			
			// Runs after the hand, laser owner and shooter are looked up, because it uses them.
			CreateWeapon();
		}
			
		private void CreateWeapon(){
			m_loaded=true;
			
			m_itemData=new ItemUseData();
			m_itemData.LoadDataById(DEFAULT_ITEMID);
			
			m_atkAngle=item_use.Instance().getFloatById(m_itemData.Item_ID,"atk_angle");
			m_atkDis=item_use.Instance().getFloatById(m_itemData.Item_ID,"item_range");
	
			if(m_rhand){
				m_weaponData=new WeaponData();
				// The weapon id comes from the item's shot_wpn column; the laser is attached to
				// the laser owner found in the muzzle effect.
				m_weaponData.LoadDataById(item_use.Instance().getById(m_itemData.Item_ID.ToString (),"shot_wpn"));
				m_shooter.SetWeaponData(this);
				m_weaponData.CreateLaser(gameObject,m_laserOwner.transform);
			}
		
		}
		
		
		/// <summary>
		/// Reuses the item and weapon objects made in CreateWeapon, so it needs Awake to have run;
		/// no new laser is created.
		/// </summary>
		public void SetNewWeapon(string itemId){
			m_loaded=true;
			m_itemData.LoadDataById(itemId);
			m_atkAngle=item_use.Instance().getFloatById(m_itemData.Item_ID,"atk_angle");
			m_atkDis=item_use.Instance().getFloatById(m_itemData.Item_ID,"item_range");
			if(m_rhand){
				m_weaponData.LoadDataById(item_use.Instance().getById(m_itemData.Item_ID.ToString (),"shot_wpn"));
				m_shooter.SetWeaponData(this);
			}
		}
		
		private void SetBehavior(){
		}
		
		//炮台状态	
		public void ChangeCannonState(GameDefine.CannonState _state){
			switch(_state){
				case GameDefine.CannonState.S_Lock:
					// Stops the sweep; a Scan still searches for targets and re-enables the sweep.
					m_IsScanTurret=false;
					break;
				case GameDefine.CannonState.S_UnLock:
					break;
				case GameDefine.CannonState.S_Scan:
					m_IsScanTurret=true;
					// One sweep step plus a target search; the result is kept for the Aim and Fire
					// states.
					m_scanTarget=UpdateTurret();
					break;
				case GameDefine.CannonState.S_Idle:
					break;
				case GameDefine.CannonState.S_Fire:
					if(m_scanTarget!=null){
						m_shooter.Fire();
						m_shooter.ShowEffect(0);
					}
					
					break;
				case GameDefine.CannonState.S_Aim:
					if(m_scanTarget!=null){
						AimToTarget(m_scanTarget.position);

					}
					
					break;
				case GameDefine.CannonState.S_Die:
					break;
			}
		}
		
		public void SetIsScan( bool _value ){
			m_IsScanTurret = _value ;
		}
		
		public int getValueByName(string name){
			return item_use.Instance().getIntById(m_itemData.Item_ID,name);
		}
		
	    #region 目标检索
	    public bool GetCheckResoult()
	    {
	        if (m_AllTargets.Count > 0)
	        {
	            return true;
	        }

	        return false;
	    }
	
		//首先扫描所有目标，然后按照距离最近返回目标target
		private Transform UpdateTurret(){
			if(m_IsScanTurret){
				// Steps one degree per call. Example with limits 120 and 240: at 240 moving +1
				// gives 241, the direction flips to -1 and the clamp holds 240, so the next call
				// gives 239.
				m_CurScanAngle = 1*m_ScanDir + m_Turrettransform.localRotation.eulerAngles.y;
				if(m_CurScanAngle >m_ScanLimitLF.y||
				   m_CurScanAngle <m_ScanLimitLF.x)
					m_ScanDir*=-1;
				
				m_CurScanAngle= Mathf.Clamp(m_CurScanAngle,m_ScanLimitLF.x,m_ScanLimitLF.y);
				m_Turrettransform.localRotation = Quaternion.Euler(m_Turrettransform.localRotation.eulerAngles.x,m_CurScanAngle,m_Turrettransform.localRotation.eulerAngles.z);
			}
			
			m_Targettransform=GetScanTarget();
			// A nearest enemy outside the sector is dropped, so the scan can return null even when
			// enemies exist.
			if(m_Targettransform!=null&&CheckTargetInTriangleArea(m_Turrettransform,m_Targettransform.position, m_atkAngle,m_atkDis)){
				
			}else{
				m_Targettransform=null;	
			}
			return m_Targettransform;
		}
		
		/// 返回距离最近的target
		public Transform GetScanTarget(){
			//遍历当前所有存在的boss和怪物
            m_AllTargets = EnemyBornManager.Instance.GetActiveEnemys();


			int near=0;
			// Starting at 10000 means only enemies closer than that can replace index 0; null
			// entries are skipped.
			float dis=10000f;
			float tmp=0;
			if(m_AllTargets.Count > 0)
			{
				for(int i=0 ; i< m_AllTargets.Count ; i++){
					if(m_AllTargets[i]!=null)
					{
						tmp=Vector3.Distance(m_transform.position,m_AllTargets[i].transform.position);
						if(tmp < dis){
							near=i;
							dis=tmp;
						}
					}
				}
				
				return m_AllTargets[near].transform;
			}
			//没有目标
			return null;
		}
		
		//开启或者关闭炮台的自动扫描	
		private void StartStopScan(bool _value){
				
			m_IsScanTurret=_value;
			
		}
		#endregion
		
		private void BackToNormal(){
			m_Turrettransform.localRotation = Quaternion.Euler(0,180f,0);
			
		}
		public void AimToTarget(Vector3 _target){
			
				m_Turrettransform.LookAt(_target);
				// After LookAt points the forward axis at the target, tilting -90 degrees about
				// local X turns the local down axis toward it, which is the axis the sector check
				// measures along.
				m_Turrettransform.Rotate(-90,0,0);
		}
		
		
		private bool CheckTargetInTriangleArea(Transform _self,Vector3 _target,float _angle,float _distance){
			// The sector's middle tip lies _distance along the turret's local down axis.
			Vector3 self = _self.position + _self.rotation*Vector3.down*_distance;
			Debug.DrawLine(_self.position, self, Color.red);
			
			//计算两边的方向 
			Quaternion left, right;
			// The edges come from shifting the Euler yaw by half the angle each way: angle 60 and
			// distance 10 give three tips 10 units out at -30, 0 and +30 degrees.
			left = Quaternion.Euler(_self.rotation.eulerAngles.x, _self.rotation.eulerAngles.y - _angle/2, _self.rotation.eulerAngles.z);
			right = Quaternion.Euler(_self.rotation.eulerAngles.x, _self.rotation.eulerAngles.y + _angle/2, _self.rotation.eulerAngles.z);
			
			//计算两边的顶点位置
			Vector3 leftV3 = _self.position + left*Vector3.down*_distance;
			Vector3 rightV3 = _self.position + right*Vector3.down*_distance;
			
			Debug.DrawLine(_self.position, leftV3, Color.red);
			Debug.DrawLine(_self.position, rightV3, Color.red);
			Debug.DrawLine(self, leftV3, Color.red);
			Debug.DrawLine(self, rightV3, Color.red);
			
			
			//判断是否在扇形内
			if(CheckPointInTriangle(_target, _self.position, self, rightV3)
				|| CheckPointInTriangle(_target, _self.position, leftV3, self)){
				return true;
			}else
			{
				return false;
			}
		}
		
		private bool CheckPointInTriangle(Vector3 _target, Vector3 _P0, Vector3 _P1, Vector3 _P2)
		{
			// Height is dropped, and the test runs on the XZ plane.
			Vector2 target = new Vector2(_target.x, _target.z);
			Vector2 P0 = new Vector2(_P0.x, _P0.z);
			Vector2 P1 = new Vector2(_P1.x, _P1.z);
			Vector2 P2 = new Vector2(_P2.x, _P2.z);
			
			
			if(GameCommomHandle.GetInstance().CheckPointInTriangle(target, P0, P1, P2)){
				return true;
			}
			
			return false;
		}
		
		
		
		private float triangleArea(float v0x, float v0y, float v1x, float v1y, float v2x, float v2y)
		{
			// Half the absolute cross-product sum: points (0,0), (2,0) and (0,2) give 4/2 = 2.
			return Mathf.Abs((v0x*v1y + v1x*v2y + v2x*v0y - v1x*v0y - v2x*v1y - v0x*v2y) /2);
		}

}
