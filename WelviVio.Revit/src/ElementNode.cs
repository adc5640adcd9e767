/*
 * Wraps one MEP element as a node of a connector walk. CheckType classifies the element first,
 * because GetCSI and every connector filter switch on that type. InitNode then sorts the element's
 * connectors into one entry (ConnectorIn), at most one through connector (ConnectorOut) and a list
 * of branch connectors (SubConnectors). CheckConnector decides which connector continues the run,
 * and it uses the element's connector count to tell straight pieces, tees and crosses apart.
 * Preview, Next and SubElementNode start empty here and are linked later by SearchBranch.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Mechanical;
using Autodesk.Revit.DB.Plumbing;
using Autodesk.Revit.DB.Electrical;
using System.Collections.Generic;
using System.Linq;
using System;

namespace WelviVio.Revit
{
	public class ElementNode
	{
        //当前构件
		private Element elem = null;
		//构件类型：FamilyInstance,Wire……
		private ElementType type = ElementType.Unknown;
		//当前构件已连接的链接点
		private Connector connectorIn = null;
		//与当前构件相链接的构件的链接点
		private Connector connectorOut = null;
		//未被连接的当前构件的链接点
		private IList<Connector> subConnectors = null;
		//与未被连接的当前构件的链接点相连的下一个节点
		private IList<ElementNode> subElementNode = null;
		//前一节点
		private ElementNode preview = null;
		//下一节点
		private ElementNode next = null;
		//当前构件的链接点数
		private int elemConnectorCount = 0;

		#region 属性
		/// <summary>
		/// Used for a start node: the first connector that is connected to nothing becomes the
		/// entry, so the walk runs away from an open end. If every connector is connected, the
		/// entry stays null and CheckConnector adopts the first End connector it sees.
		/// </summary>
		public ElementNode( Element element )
		{
			elem = element;
			type = CheckType(elem);
			//根据类型生成对应的ConnectorSetIterator
			ConnectorSetIterator csi = GetCSI();
			Connector conn = null;
			while(csi != null && csi.MoveNext())
			{
				Connector connTemp = csi.Current as Connector;
				//如果当前构件链接点未被占用
				if(connTemp != null && !connTemp.IsConnected)
				{
					conn = connTemp;
					break;
				}
			}
			InitNode(conn);
		}
		/// <summary>
		/// Used for a node reached from a neighbour: connector is this element's side of the joint,
		/// so it is the entry and is never a candidate for out or branch.
		/// </summary>
		public ElementNode( Element element , Connector connector )
		{
			elem = element;
			type = CheckType(elem);
			InitNode(connector);
		}

		private void InitNode( Connector conn )
		{
			//构件链接点数目
			elemConnectorCount = GetElementConnectorCount();
			connectorIn = conn;
			ConnectorSetIterator csi = GetCSI();
			while(csi != null && csi.MoveNext())
			{
				Connector connTemp = csi.Current as Connector;
				//去除与与输入链接点一致的链接点
				if(connTemp == connectorIn || (connTemp != null && connectorIn != null
					&& connTemp.Id == connectorIn.Id && connTemp.Owner.Id.Equals(connectorIn.Owner.Id)))
					continue;
				// Wires keep only electrical connectors; every other type keeps only HVAC, piping
				// and cable-tray/conduit connectors.
				if(type == ElementType.Wire)
				{
					if(connTemp != null && connTemp.Domain != Domain.DomainElectrical)
					{
						continue;
					}
				}
				else if(connTemp != null && connTemp.Domain != Domain.DomainHvac
					&& connTemp.Domain != Domain.DomainPiping && connTemp.Domain != Domain.DomainCableTrayConduit)
				{
					continue;
				}
				//只检查起点，末点和管件类型的链接点
				if(connTemp != null
					&& ( connTemp.ConnectorType == ConnectorType.Curve
					|| connTemp.ConnectorType == ConnectorType.End
					|| connTemp.ConnectorType == ConnectorType.Physical ) )
				{
					//去除与与输入链接点一致的链接点
					if(connectorIn != null)
					{
						// A connector at the entry's position whose references coincide with the
						// entry's is treated as the entry again.
						if(TwoConnectorIsSame(connectorIn , connTemp))
							continue;
					}
					// CheckConnector returns true only when it has just made connTemp the
					// ConnectorOut. Any other accepted connector becomes a branch candidate,
					// including one just adopted as ConnectorIn and every Curve or Physical
					// connector.
					if(!CheckConnector(connTemp))
					{
						if(subConnectors == null)
						{
							// Both lists are created together, so SubElementNode is non-null
							// whenever SubConnectors is; SearchBranch adds to SubElementNode
							// relying on this.
							subConnectors = new List<Connector>();
							subElementNode = new List<ElementNode>();
						}
						subConnectors.Add(connTemp);
					}
				}
			}
		}
		//检查链接点，并赋值

		private bool CheckConnector( Connector connector )
		{
			// Only End connectors can become the entry or out. For straight types with fewer than
			// 3 connectors, each End connector away from the entry's origin becomes out, and a
			// later one overwrites an earlier one. With 3 or more connectors, the first one not
			// matching the entry is kept. Air terminals and sprinklers fall to the else branch, so
			// all their connectors become branches.
			bool flag = false;
			//只检查端点类型的链接点
			if(connector.ConnectorType == ConnectorType.End)		//端点链接点
			{
				if((type == ElementType.Duct || type == ElementType.Pipe
					|| type == ElementType.FlexDuct || type == ElementType.FlexPipe
					|| type == ElementType.CableTray || type == ElementType.Conduit)
					|| type == ElementType.Wire)
				{
					if(connectorIn == null)
					{
						connectorIn = connector;
					}
					else if(elemConnectorCount < 3)
					{
						if(!connectorIn.Origin.IsAlmostEqualTo(connector.Origin))
						{
							connectorOut = connector;
							flag = true;
						}
					}
					else if(elemConnectorCount >= 3)
					{
						if(connectorOut == null&&!TwoConnectorIsSame(connectorIn , connector))
						{
							connectorOut = connector;
							flag = true;
						}
					}
				}
				else if(type == ElementType.FamilyInstance  || type == ElementType.Equiment)
				{
					// Fittings and equipment: a candidate at the entry's origin is ignored. With
					// fewer than 3 connectors it becomes out. With 4 connectors, only a candidate
					// whose axis is parallel or opposite to the entry's becomes out.
					if(connectorIn == null)
					{
						connectorIn = connector;
					}
					else
					{
						if(!connectorIn.Origin.IsAlmostEqualTo(connector.Origin))
						{
							if(elemConnectorCount < 3)
							{
								connectorOut = connector;
								flag = true;
							}
							else if(elemConnectorCount == 3)
							{
								if(subConnectors != null)
								{
									if(subConnectors.Count > 0)
									{
										// Tee: the first candidate has nothing to compare with and
										// is stored as a branch. Example with entry A, then B,
										// then C: if B's GetAngleTo value against A is greater or
										// equal to C's, B moves from the branches to out and C is
										// stored as a branch; otherwise C becomes out and B stays
										// a branch.
										if(subConnectors.ElementAt(0).GetAngleTo(connectorIn) >= connector.GetAngleTo(connectorIn))
										{
											connectorOut = subConnectors.ElementAt(0);
											//至此，IList<>对象应至少含有一个连接点
											subConnectors.RemoveAt(0);
										}
										else
										{
											if(connectorOut == null)
											{
												connectorOut = connector;
												flag = true;
											}
										}
									}
								}
							}
							else if(elemConnectorCount == 4)
							{
								if(ConnectorInIsParallel(connector))
								{
									if(connectorOut == null)
									{
										connectorOut = connector;
										flag = true;
									}
								}
							}
						}
					}
				}
				else
				{
					return flag;
				}
			}
			return flag;
		}
		/// <summary>
		/// 判断两个链接点是否位于同一位置且属性一致
		/// </summary>
		/// <param name="conn1">链接点</param>
		/// <param name="conn2">链接点</param>
		/// <returns>位于同一位置且属性一致返回true，否则返回false</returns>
		private bool TwoConnectorIsSame( Connector conn1 , Connector conn2 )
		{
			bool flag = false;
			// True when both connectors share origin and connector type, and at least one Curve,
			// End or Physical reference of each lies at the same point; if either AllRefs is empty
			// the result is false.
			if(conn1.Origin.IsAlmostEqualTo(conn2.Origin) && conn1.ConnectorType == conn2.ConnectorType)
			{
				if((conn1.ConnectorType == ConnectorType.Curve || conn1.ConnectorType == ConnectorType.End ||
					conn1.ConnectorType == ConnectorType.Physical) &&
					(conn2.ConnectorType == ConnectorType.Curve || conn2.ConnectorType == ConnectorType.End ||
					conn2.ConnectorType == ConnectorType.Physical))
				{
					ConnectorSetIterator csiOut1 = conn1.AllRefs.ForwardIterator();
					ConnectorSetIterator csiOut2 = conn2.AllRefs.ForwardIterator();
					while(csiOut1.MoveNext())
					{
						Connector connTemp1 = csiOut1.Current as Connector;
						// Rewinding the inner iterator lets every pair of references be compared.
						csiOut2.Reset();
						while(csiOut2.MoveNext())
						{
							Connector connTemp2 = csiOut2.Current as Connector;
							if((connTemp1.ConnectorType == ConnectorType.Curve || connTemp1.ConnectorType == ConnectorType.End ||
								connTemp1.ConnectorType == ConnectorType.Physical) &&
								(connTemp2.ConnectorType == ConnectorType.Curve || connTemp2.ConnectorType == ConnectorType.End ||
								connTemp2.ConnectorType == ConnectorType.Physical))
							{
								if(connTemp1.Origin.IsAlmostEqualTo(connTemp2.Origin))
								{
									flag = true;
								}
							}
						}
					}
				}
			}
			return flag;
		}
		/// <summary>
		/// 用于判断族实例构件的其余链接点是否位于管线直线上
		/// </summary>
		/// <param name="connector">与本ElementNode对象正在连接的链接点</param>
		/// <returns>位于直线上则返回true，否则返回false</returns>
		private bool ConnectorInIsOnLine( Connector connector )
		{
			bool flag = false;
			if(connector != null && elem is FamilyInstance)
			{
				// Tests whether entry, location point and connector lie on one line in that order,
				// by comparing unit directions; connectorIn must be set and the instance must be
				// placed by a LocationPoint.
				XYZ point1 = connectorIn.Origin;
				XYZ point2 = ( ( elem.Location as LocationPoint ).Point as XYZ );
				XYZ point3 = connector.Origin;
				XYZ v1 = point2 - point1;
				XYZ v2 = point3 - point2;
				if(v1.Normalize().IsAlmostEqualTo(v2.Normalize()))
				{
					flag = true;
				}
			}
			return flag;
		}

		/// <summary>
		/// 用于判断族实例构件的其余链接点是否位于管线平行线上  主要是管道
		/// </summary>
		/// <param name="connector">与本ElementNode对象正在连接的链接点</param>
		/// <returns>平行则返回true，否则返回false</returns>
		private bool ConnectorInIsParallel( Connector connector )
		{
			bool flag = false;
			if(connector != null && elem is FamilyInstance)
			{
				// BasisZ is the connector's facing direction, so equal or opposite axes put the
				// two openings on one straight line through the fitting.
				if(connector.CoordinateSystem.BasisZ.IsAlmostEqualTo(connectorIn.CoordinateSystem.BasisZ)
					|| connector.CoordinateSystem.BasisZ.IsAlmostEqualTo(-connectorIn.CoordinateSystem.BasisZ))
				{
					flag = true;
				}
			}
			return flag;
		}
		//获取构件的链接点数

		private int GetElementConnectorCount()
		{
			// Applies InitNode's type and domain filter but keeps the entry, so a tee fitting
			// counts 3; electrical connectors on a non-wire element are not counted.
			int number = 0;
			ConnectorSetIterator csiElemCoonIn = GetCSI();
			while(csiElemCoonIn != null && csiElemCoonIn.MoveNext())
			{
				Connector conn = csiElemCoonIn.Current as Connector;
				if(conn != null && (conn.ConnectorType == ConnectorType.Curve || conn.ConnectorType == ConnectorType.End
					|| conn.ConnectorType == ConnectorType.Physical))
				{
					if(conn.Domain == Domain.DomainHvac || conn.Domain == Domain.DomainPiping
					|| conn.Domain == Domain.DomainCableTrayConduit)
					{
						if(type != ElementType.Wire)
						{
							number++;
						}
					}
					else if(conn.Domain == Domain.DomainElectrical)
					{
						if(type == ElementType.Wire)
						{
							number++;
						}
					}
				}
			}
			return number;
		}

		/// <summary>
		/// Returns null for Unknown elements, so callers check the result for null before looping.
		/// </summary>
		public ConnectorSetIterator GetCSI()
		{
			ConnectorSetIterator csi = null;
			switch(type)
			{
				case ElementType.Duct:
					csi = ( elem as Duct ).ConnectorManager.Connectors.ForwardIterator();
					break;
				case ElementType.Pipe:
					csi = ( elem as Pipe ).ConnectorManager.Connectors.ForwardIterator();
					break;
				case ElementType.FamilyInstance:
					csi = ( elem as FamilyInstance ).MEPModel.ConnectorManager.Connectors.ForwardIterator();
					break;
				case ElementType.FlexDuct:
					csi = ( elem as FlexDuct ).ConnectorManager.Connectors.ForwardIterator();
					break;
				case ElementType.FlexPipe:
					csi = ( elem as FlexPipe ).ConnectorManager.Connectors.ForwardIterator();
					break;
				case ElementType.Equiment:
					csi = ( elem as FamilyInstance ).MEPModel.ConnectorManager.Connectors.ForwardIterator();
					break;
				case ElementType.AirTerminal:
					csi = (elem as FamilyInstance).MEPModel.ConnectorManager.Connectors.ForwardIterator();
					break;
				case ElementType.Sprinklers:
					csi = (elem as FamilyInstance).MEPModel.ConnectorManager.Connectors.ForwardIterator();
					break;
				case ElementType.Wire:
					csi = ( elem as Wire ).ConnectorManager.Connectors.ForwardIterator();
					break;
				case ElementType.CableTray:
					csi = ( elem as CableTray ).ConnectorManager.Connectors.ForwardIterator();
					break;
				case ElementType.Conduit:
					csi = ( elem as Conduit ).ConnectorManager.Connectors.ForwardIterator();
					break;
				case ElementType.Unknown:
					break;
			}
			return csi;
		}
		public Element Element
		{
			get{return elem;}
		}
		public ElementType Type
		{
			get{return type;}
		}
		public Connector ConnectorIn
		{
			get{return connectorIn;}
			set{connectorIn = value;}
		}
		public Connector ConnectorOut
		{
			get{return connectorOut;}
			set{connectorOut = value;}
		}
		public IList<Connector> SubConnectors
		{
			get{return subConnectors;}
		}
		public IList<ElementNode> SubElementNode
		{
			get{return subElementNode;}
		}
		public ElementNode Preview
		{
			get{return preview;}
			set{preview = value;}
		}
		public ElementNode Next
		{
			get{return next;}
			set{next = value;}
		}
		public int ElementConnectorCount
		{
			get{return elemConnectorCount;}
		}
		#endregion

		/// <summary>
		/// 检查构件类型
		/// </summary>
		/// <param name="elem">Element对象</param>
		/// <returns>Element类型</returns>
		private ElementType CheckType( Element elem )
		{
			ElementType type = ElementType.Duct;
			if(elem is Duct)
			{
				type = ElementType.Duct;
			}
			else if(elem is FamilyInstance)
			{
					// Mechanical equipment and plumbing fixtures both map to Equiment, where
					// SearchBranch stops. Every other family instance category maps to
					// FamilyInstance.
					BuiltInCategory category = (BuiltInCategory)(elem.Category.Id.IntegerValue);
					if (category == BuiltInCategory.OST_MechanicalEquipment
						|| category == BuiltInCategory.OST_PlumbingFixtures)
					{
						type = ElementType.Equiment;
					}
					else if(category == BuiltInCategory.OST_Sprinklers)
					{
						type = ElementType.Sprinklers;
					}
					else if(category == BuiltInCategory.OST_DuctTerminal)
					{
						type = ElementType.AirTerminal;
					}
					else
					{
						type = ElementType.FamilyInstance;
					}
			}
			else if(elem is Pipe)
			{
				type = ElementType.Pipe;
			}
			else if(elem is FlexDuct)
			{
				type = ElementType.FlexDuct;
			}
			else if(elem is FlexPipe)
			{
				type = ElementType.FlexPipe;
			}
			else if(elem is Wire)
			{
				type = ElementType.Wire;
			}
			else if(elem is Conduit)
			{
				type = ElementType.Conduit;
			}
			else if(elem is CableTray)
			{
				type = ElementType.CableTray;
			}
			else
			{
				type = ElementType.Unknown;
			}
			return type;
		}
	}
}
