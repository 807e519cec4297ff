/*
 * Generates the text of a C# UI script from a Transform hierarchy: each descendant becomes a
 * private field and a Find/GetComponent line in init(), and each Button also gets listener
 * add/remove lines and an empty handler. The array overload picks the shallowest selected
 * transform as root, turns the other selections into path exclusions and calls the Transform
 * overload. That overload wraps each transform in a Node whose TypeNode derives the component
 * type, field name and code lines, sorts the nodes by type and joins the sections. Field names are
 * de-duplicated through the static _namelist, which each Transform-overload call resets before any
 * TypeNode is built.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using UnityEngine.UI;

public class UIGenerator {
	
	/// <summary>
	/// These values order the generated fields: getType multiplies them by 100, so Buttons come
	/// first and plain Transforms last.
	/// </summary>
	enum NodeType
	{
		_Button = 1,
		_Image = 2,
		_Text = 3,
		_GridLayoutGroup = 4,
		_Transform = 5,
		
	}
	
	/// <summary>
	/// Rebuilt on each Manufacturing(Transform, ...) call; it holds only the nodes that survive
	/// exclusion.
	/// </summary>
	private List<Node> _allNodeContainer = new List<Node> ();
	
	public UIGenerator ()
	{
	}
	private static UIGenerator instance = null;
	
	public static UIGenerator Instance {
		get {
			if (instance == null) {
				instance = new UIGenerator ();
			}
			return instance;
		}
	}
	
	/// <summary>
	/// Every field name handed out so far in the current generation; it is static so the nested
	/// TypeNode can check it for clashes.
	/// </summary>
	private static List<string> _namelist = new List<string> ();
	
	public string Manufacturing (Transform[] SelectionAsset)
	{
		//最小深度
		int _minDepth = 999;
		//根节点下标
		int _rootNodeId = 0;
		//根节点
		Transform _rootNode = null;
		//排除列表
		List<string> _ExclusionLists = new List<string> ();
		
		
		for (int i = 0; i < SelectionAsset.Length; i++) {
			//获得节点深度
			int _depth = getDepth (SelectionAsset [i]);
			// Strict less-than keeps the first of several equally shallow selections as root; for
			// example, depths [2, 1, 1] pick index 1.
			if (_depth < _minDepth) {
				
				_minDepth = _depth;
				_rootNodeId = i;
			}
		}
		//排除重复的根节点
		for (int i = 0; i < SelectionAsset.Length; i++) {
			if (i == _rootNodeId) {
				
				_rootNode = SelectionAsset [i];
				continue;
			} else {
				// Excluded by name, so every non-root selection's descendants are later dropped by
				// path matching.
				_ExclusionLists.Add (SelectionAsset [i].name);
			}
		}
		
		
		return Manufacturing (_rootNode, _ExclusionLists);
	}
	
	private int getDepth (Transform _node, Transform _pre = null)
	{
		
		// Counts parent steps from _node up to the ancestor named like the root, or like _pre when
		// it is given. For example, Canvas/Panel/Close gives 2, and a node named like the root
		// gives 0. The walk stops at the first ancestor with that name, so matching is by name,
		// not identity.
		int _depth = 0;
		Transform _prads = null;
		string _rootname = _node.root.name;
		
		if (_pre != null)
			_rootname = _pre.name;
		
		if (_rootname != _node.name) {
			_prads = _node;
			_prads = _prads.parent;
			_depth++;
			while (!_rootname.Equals (_prads.name.ToString())) {
				_depth++;
				_prads = _prads.parent;
			}
		}
		return _depth;
	}
	
	
	public string Manufacturing (Transform _node, List<string> _ExclusionLists = null)
	{
	
		// Both lists are reset here, so names from an earlier generation never force suffixes on
		// this one.
		_allNodeContainer = new List<Node> ();
		_namelist = new List<string> ();
		Node temp;
		
		// GetComponentsInChildren includes _node itself, so a length of 1 means _node has no
		// descendants.
		Transform[] _ChildNodes = _node.GetComponentsInChildren<Transform> ();
		
		if (_ChildNodes.Length == 1) {
			temp = new Node ();
			temp._transform = _ChildNodes [0];
			// With no root argument the path is taken from the scene root, and this lone node is
			// neither excluded nor sorted.
			temp._path = RootPath (_ChildNodes [0]);
			temp._TypeNode = new TypeNode (temp);
			temp._TypeId = temp._TypeNode.getType ();
			_allNodeContainer.Add (temp);
		} else {
			// Nodes are collected in hierarchy order and then sorted by _TypeId; List.Sort is not
			// stable, so nodes with equal ids may not keep hierarchy order.
			for (int i = 0; i < _ChildNodes.Length; i++) {
				// Filter always returns false, so this never skips a node.
				if (Filter (_ChildNodes [i], _node)) {
					continue;
				}
				
				temp = new Node ();
				temp._transform = _ChildNodes [i];
				
				// The path is relative to _node, so _node itself gets an empty path and its
				// generated lines use transform directly.
				temp._path = RootPath (_ChildNodes [i], _node);
				
				
				//屏蔽节点
				bool _filter = false;
				if (_ExclusionLists != null && _ExclusionLists.Count > 0) {
					for (int j = 0; j < _ExclusionLists.Count; j++) {
						//过滤
						if (temp._path.Contains (_ExclusionLists [j] + "/")) {
							_filter = true;
							break;
						}
					}
				}
				//无非法路径
				if (_filter)
					continue;
				
				// TypeNode must be built after _path is set, because its Find line embeds the
				// path.
				temp._TypeNode = new TypeNode (temp);
				temp._TypeId = temp._TypeNode.getType ();
				_allNodeContainer.Add (temp);
			}
			//排序
			_allNodeContainer.Sort (0, _allNodeContainer.Count, new sortComparer ());
		}
		//声明
		string _globalDef = string.Empty;
		//寻找
		string _AwakeFind = "void init()\n{\n";
		//注册
		string _EnableRegistered = "void allRegister()\n{\n";
		//销毁
		string _DisableCancellation = " void allUnregister()\n{\n";
		//方法
		string _GlobalFunction = string.Empty;
		
		
		//最外围必须的方法
		string _windowFunction = "void Awake()\n{\ninit();\nallRegister();\nexecuteInit();\n}\n" +
			"void OnEnable()\n{\nmReset();\n}\nvoid OnDisable()\n{\n}\nvoid OnDestroy()\n{\nallUnregister();\n}\n";
		
		// Empty executeInit and mReset stubs, which the generated Awake and OnEnable above call.
		string _instFunction = "private void executeInit()\n{\n}\nprivate void mReset()\n{\n}\n";
		
		
		//分割线
		string line = "\n//----------------------------------------------------------------------\n";
		
		
		//设置为默认类型
		NodeType typeCode = NodeType._Transform;
		// typeCode starts as _Transform, so a blank line separates each type group, including one
		// before the first group unless that group is Transform.
		for (int i =0;i<_allNodeContainer.Count;i++) {
			
			if (typeCode != _allNodeContainer [i]._TypeNode._type) {
				typeCode = _allNodeContainer [i]._TypeNode._type;
				_globalDef += "\n";
				_AwakeFind += "\n";
			}
			
			
			_globalDef += _allNodeContainer [i]._TypeNode._GlobalName + '\n';
			_AwakeFind += _allNodeContainer [i]._TypeNode._AwakeFind + '\n';
			
			// Only Buttons add listener registration, removal and handler code; TypeNode leaves
			// these strings empty for other types.
			if (_allNodeContainer [i]._TypeNode._type == NodeType._Button) {
				_EnableRegistered += _allNodeContainer [i]._TypeNode._EnableRegistered + '\n';
				_DisableCancellation += _allNodeContainer [i]._TypeNode._DisableCancellation + '\n';
				_GlobalFunction += _allNodeContainer [i]._TypeNode._GlobalFunction + '\n';
			}
		}
		_AwakeFind += "}";
		_EnableRegistered += "}";
		_DisableCancellation += "}";
		// The sections come in this order: field declarations, lifecycle methods, init,
		// allRegister, allUnregister, the stubs, then the Button handlers, with divider lines
		// between.
		string _pro = _globalDef + "\n\n" + line +
			_windowFunction + "\n" + _AwakeFind + "\n" + 
				_EnableRegistered + "\n" + _DisableCancellation + "\n\n" 
					+ line + _instFunction + "\n" + line + _GlobalFunction;
	
		return _pro;
	}
	//获得节点路径
	public string RootPath (Transform _node, Transform _root = null)
	{
		// Builds the slash path from just below _root down to _node by prepending ancestor names.
		// For example, root Panel and node Panel/List/Item give List/Item, and a _node named like
		// the root gives an empty string. Ancestors are matched by name, as in getDepth.
		string _path = string.Empty;
		Transform _prads = null;
		
		if (_root == null)
			_root = _node.root;
		
		string _rootname = _root.name;
		
		if (_rootname != _node.name) {
			_prads = _node;
			_path = _prads.name;
			_prads = _prads.parent;
			while (!_rootname.Equals (_prads.name.ToString())) {
				_path = _path.Insert (0, _prads.name.ToString () + "/");
				
				_prads = _prads.parent;
			}
		}
		return _path;
	}
	//首字母是否大写
	private bool isCapital (string name)
	{
		// Tests only ASCII A–Z; an empty name makes sz[0] throw IndexOutOfRangeException.
		char[] sz = name.ToCharArray();
		if (sz [0] >= 'A' && sz [0] <= 'Z') {
			return true;	
		} else {
			return false;	
		}
	}

	private bool Filter (Transform name, Transform perNmae)
	{
		
		return false;
	}
	
	#region Node class
	private class Node
	{
		/// <summary>
		/// The sort key, taken from TypeNode.getType.
		/// </summary>
		public int _TypeId;
		public Transform _transform;
		public string _path;
		public TypeNode _TypeNode;
		
	}
	
	/// <summary>
	/// Derives one node's generated code from its components; building it also claims a name in the
	/// shared _namelist.
	/// </summary>
	private class TypeNode
	{
		public NodeType _type;
		
		public string _GlobalName = string.Empty;
		
		public string _MyName = string.Empty;
		
		public string _AwakeFind = string.Empty;
		
		public string _EnableRegistered = string.Empty;
		
		public string _DisableCancellation = string.Empty;
		
		public string _GlobalFunction = string.Empty;
		
		/// <summary>
		/// Set only when NameRepeat has to rename. It is the number of candidates tried and breaks
		/// ties within a type in getType.
		/// </summary>
		private int sortId;
		
		public TypeNode (Node _node)
		{
			//类型
			string _typeName = string.Empty;
			// The checks run Button, Image, Text, then GridLayoutGroup, so an object with both a
			// Button and an Image is classed as Button.
			string _typeSuffix = string.Empty;
			//赋值根据不同类型的组件
			if (_node._transform.GetComponent<Button> ()) {
				_typeName = "Button";
				_typeSuffix = "B";
				_type = NodeType._Button;
			} else if (_node._transform.GetComponent<Image> ()) {
				_typeName = "Image";
				_typeSuffix = "I";
				_type = NodeType._Image;
			} else if (_node._transform.GetComponent<Text> ()) {
				_typeName = "Text";
				_typeSuffix = "T";
				_type = NodeType._Text;
			} else if (_node._transform.GetComponent<GridLayoutGroup> ()) {
				_typeName = "GridLayoutGroup";
				_typeSuffix = "G";
				_type = NodeType._GridLayoutGroup;
			} else {
				_typeName = "Transform";
				_typeSuffix = string.Empty;
				_type = NodeType._Transform;
			}
			//名称
			_MyName = "m_" + _node._transform.name + _typeSuffix;
			//修改重名
			_MyName = NameRepeat (_MyName, _node._transform, _typeSuffix);
			//全局定义	
			_GlobalName = "private " + _typeName + " " + _MyName + ";";
			//寻找
			if (_type == NodeType._Transform) {
				if (_node._path.Length < 1)
					_AwakeFind = _MyName + " = transform;";
				else
					_AwakeFind = _MyName + " = transform.Find(\"" + _node._path + "\");";
			} else {
				// For example, a Button named Close at path Top/Close gives m_CloseB =
				// transform.Find("Top/Close").GetComponent(typeof(Button)) as Button; an empty
				// path means the node is the generation root itself.
				if (_node._path.Length < 1)
					_AwakeFind = _MyName + " = transform.GetComponent(typeof(" + _typeName + ")) as " + _typeName + ";";
				else
					_AwakeFind = _MyName + " = transform.Find(\"" + _node._path + "\").GetComponent(typeof(" + _typeName + ")) as " + _typeName + ";";
			}
			
			// The handler name comes from the raw object name through CFL, so Close gives
			// ResponseClose.
			if (_type == NodeType._Button) {
				//开启监听
				_EnableRegistered = _MyName + ".onClick" + ".AddListener(Response" + CFL (_node._transform.name) + ");";
				
				//关闭监听
				_DisableCancellation = _MyName + ".onClick" + ".RemoveAllListeners();";
				
				//委托方法
				_GlobalFunction = 
					"//响应 *" + _node._transform.name + "* " + "\n" +
				"private void Response" + CFL (_node._transform.name) + "() \n{\n\t" + 
					" Debug.Log(\"OK + " + _MyName + "\"); \n}";
			}
		}
		
		//递归判定同名
		public string NameRepeat (string _name, Transform _transform, string _typeN)
		{
			// On a clash, tries m_ plus the parent name, the capitalised name and the suffix, then
			// the same with 1, 2 and so on appended until a name is free. For example, a second
			// Icon image under Slot becomes m_SlotIconI (sortId 1) and a third becomes
			// m_SlotIconI1 (sortId 2). Renaming reads _transform.parent, so the node needs a
			// parent.
			string _nameSuffix = string.Empty;
			
			if (_namelist.Contains (_name)) {
				int numCode = 0;
				while (true) {
					string _Name = string.Empty;
					
					if (numCode == 0) {
						_Name = "m_" + _transform.parent.name + CFL (_transform.name) + _typeN;
						numCode++;
						sortId = numCode;
					} else {
						_Name = "m_" + _transform.parent.name + CFL (_transform.name) + _typeN + numCode;
						numCode++;
						sortId = numCode;
					}
					
					if (!_namelist.Contains (_Name)) {
						_nameSuffix = _Name;
						_namelist.Add (_Name);
						break;
					}
				}
				
			} else {
				_nameSuffix = _name;
				_namelist.Add (_nameSuffix);
			}
			return _nameSuffix;
			
		}
		
		public string CFL (string str)
		{
			
			// Upper-cases only the first character; an empty string makes Substring throw
			// ArgumentOutOfRangeException.
			return str = str.Substring (0, 1).ToUpper () + str.Substring (1);
		}
		
		public int getType ()
		{
			
			// For example, an Image renamed once gives 2*100+1 = 201 and an unrenamed Button gives
			// 100. Types stay grouped only while sortId is below 100.
			return (int)_type * 100 + sortId;
		}
	}
	#endregion
	
	#region 排序类
	private class sortComparer:IComparer<Node>
	{
		public sortComparer ()
		{
		}
		
		#region IComparer[TestIComparable] implementation
		public				int Compare (Node AF1, Node AF2)
		{
			int returnFlag = 0;
			// Orders nodes in ascending _TypeId.
			if (AF1._TypeId > AF2._TypeId) {
				returnFlag = 1;
			} else if (AF1._TypeId < AF2._TypeId) {
				returnFlag = -1;
			}
			return returnFlag;
		}
		#endregion
	}
	#endregion
	
	
	
}
