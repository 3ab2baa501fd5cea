/*
 * Models a two-pan balance with one or two weight objects per side; Left1 and Right1 are always
 * read, and Left2 and Right2 may be null. GetHeavierSide sums each side, and the other queries
 * build on it to pick weights to reuse, filter combinations and compare scales. Objects are
 * compared by reference, so scales share an object only through the same bg_WeightObj instance.
 */
using UnityEngine;

public class bg_WeightObj
{
	// Must use CLASS
	public int	m_iWeight;
	public Texture	m_Tex;

}
	
public class bg_Scale
{
	// Must use CLASS
	public bg_WeightObj	m_Left1;
	public bg_WeightObj	m_Left2;
	public bg_WeightObj	m_Right1;
	public bg_WeightObj	m_Right2;
	public GameObject	m_ScaleObj;	// the gameobject that represents the scale
	
	
	// Check heigher side
	//		1 = left
	//		2 = right
	//		0 = equal
	public int GetHeavierSide()
	{
		// E.g. left 3 + 2 against right 4 gives 5 > 4, so 1.
		int iLeft = m_Left1.m_iWeight;
		int	iRight = m_Right1.m_iWeight;
		if(m_Left2 != null)
			iLeft += m_Left2.m_iWeight;
		if(m_Right2 != null)
			iRight += m_Right2.m_iWeight;
		
		if(iRight > iLeft) return 2;
		else if(iRight < iLeft) return 1;
		else return 0;
	}
	
	/// <summary>
	/// Returns a weight and may set iSecondObj, which keeps its incoming value on paths that don't
	/// assign it. With two objects per side, an equal pair whose weight also appears on the other
	/// side decides first: left 2,2 against right 2,5 returns 5.
	/// </summary>
	public int GetReuseObjWeights(ref int iSecondObj)
	{
		
		if(m_Left2 != null && m_Right2 != null)
		{
			if(m_Left1.m_iWeight == m_Left2.m_iWeight)
			{
				if(m_Left1.m_iWeight == m_Right1.m_iWeight || m_Left1.m_iWeight == m_Right2.m_iWeight)
				{
					return GetRightObjHeavierWeight() ;
				}
				
			}
			else if( m_Right1.m_iWeight == m_Right2.m_iWeight)
			{
				if(m_Right1.m_iWeight == m_Left1.m_iWeight || m_Right1.m_iWeight == m_Left2.m_iWeight)
				{
					return GetLeftObjHeavierWeight() ;
				}
			}
		}
		
		if(GetHeavierSide() == 0)
		{
			// Returns Left1 and sets iSecondObj to Right1 when either side's pair is equal;
			// otherwise returns -1.
			if(m_Left2 != null && m_Right2 != null)
			{
				if(m_Left1.m_iWeight == m_Left2.m_iWeight || m_Right1.m_iWeight == m_Right2.m_iWeight)
				{
					iSecondObj = m_Right1.m_iWeight;
					return m_Left1.m_iWeight;
				}
				return -1;
			}
			else
			{
				if(m_Left2 == null)
				{
					return m_Left1.m_iWeight;
				}
				return m_Right1.m_iWeight;
			}
		}
		else if(GetHeavierSide() == 1)
		{
			// Left heavier: returns Left1. A second left object sets iSecondObj to its own weight,
			// or to the right side's heaviest when both left weights are equal; the right branch
			// mirrors this.
			if(m_Left2 != null)
			{
				if(m_Left2.m_iWeight == m_Left1.m_iWeight)
				{
					iSecondObj = GetRightObjHeavierWeight();
				}
				else
				{
					iSecondObj = m_Left2.m_iWeight;
				}
			}
			
			return m_Left1.m_iWeight;
		}
		else
		{
			if(m_Right2 != null)
			{
				if(m_Right2.m_iWeight == m_Right1.m_iWeight)
				{
					iSecondObj = GetLeftObjHeavierWeight();
				}
				else
				{
					iSecondObj = m_Right2.m_iWeight;
				}
			}
			
			return m_Right1.m_iWeight;
		}
	}
	
	public int GetLeftObjHeavierWeight()
	{
		if(m_Left2 == null)
			return m_Left1.m_iWeight;
		return Mathf.Max(m_Left1.m_iWeight, m_Left2.m_iWeight);
	}
	
	public int GetRightObjHeavierWeight()
	{
		if(m_Right2 == null)
			return m_Right1.m_iWeight;
		return Mathf.Max(m_Right1.m_iWeight, m_Right2.m_iWeight);
	}
	 
	/// <summary>
	/// With two objects per side, only unbalanced setups are allowed. Otherwise a balanced setup is
	/// allowed, and an unbalanced one is rejected if any two objects share a texture reference.
	/// </summary>
	public bool AllowCombination()
	{
		if(m_Left2 != null && m_Right2 != null)
		{
			if(GetHeavierSide() == 0) return false;
			
			return true;
		}
		else
		{
			if(GetHeavierSide() == 0) return true;
			
			if(m_Left1.m_Tex == m_Right1.m_Tex)	return false;
			
			if(m_Left2 != null)
			{
				if(m_Left1.m_Tex == m_Left2.m_Tex) return false;
				if(m_Left2.m_Tex == m_Right1.m_Tex) return false;
			}
			
			if(m_Right2 != null)
			{
				if(m_Right1.m_Tex == m_Right2.m_Tex) return false;
				if(m_Right2.m_Tex == m_Left1.m_Tex) return false;
			}
		}
		return true;
	}

	/// <summary>
	/// True when both heavier sides hold the same instances in either order; any result other than
	/// 1, including balanced, counts as the right side.
	/// </summary>
	public bool CompareHeavierSide(bg_Scale ScaleObj)
	{
		if(GetHeavierSide() == 1)	// Left
		{

			if(ScaleObj.GetHeavierSide() == 1)
			{
				if(m_Left1 == ScaleObj.m_Left1 && m_Left2 == ScaleObj.m_Left2) return true;
				if(m_Left1 == ScaleObj.m_Left2 && m_Left2 == ScaleObj.m_Left1) return true;
			}
			else
			{
				if(m_Left1 == ScaleObj.m_Right1 && m_Left2 == ScaleObj.m_Right2) return true;
				if(m_Left1 == ScaleObj.m_Right2 && m_Left2 == ScaleObj.m_Right1) return true;
			}
		}
		else
		{
			if(ScaleObj.GetHeavierSide() == 1)
			{
				if(m_Right1 == ScaleObj.m_Left1 && m_Right2 == ScaleObj.m_Left2) return true;
				if(m_Right1 == ScaleObj.m_Left2 && m_Right2 == ScaleObj.m_Left1) return true;
			}
			else
			{
				if(m_Right1 == ScaleObj.m_Right1 && m_Right2 == ScaleObj.m_Right2) return true;
				if(m_Right1 == ScaleObj.m_Right2 && m_Right2 == ScaleObj.m_Right1) return true;
			}
		}
		

		return false;
	}
	
	/// <summary>
	/// Slot order within a side matters, and once Left1 and Right1 match directly the mirrored
	/// check is skipped.
	/// </summary>
	public bool IsIdentical(bg_Scale ScaleObj)
	{

		if(	m_Left1 == ScaleObj.m_Left1 &&	m_Right1 == ScaleObj.m_Right1)
		{
			if( m_Left2 == ScaleObj.m_Left2 && m_Right2 == ScaleObj.m_Right2)
				return true;
		}
		else if( m_Left1 == ScaleObj.m_Right1 &&	m_Right1 == ScaleObj.m_Left1)
		{
			if( m_Left2 == ScaleObj.m_Right2 && m_Right2 == ScaleObj.m_Left2)
				return true;
		}
		
		return false;
	}

	/// <summary>
	/// Drops references only; the m_ScaleObj GameObject is not destroyed here.
	/// </summary>
	public void ClearObjects()
	{
		m_Left1 = null;
		m_Left2 = null;
		m_Right1 = null;
		m_Right2 = null;
		m_ScaleObj = null;
	}
}
