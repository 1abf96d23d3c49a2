using System;
using System.Collections.Generic; 

public class ShuffleBag
{
	public List<int> m_Data = new List<int>();
	private int m_Cursor = -1;
	private Random m_Gen = new Random();
	
	public ShuffleBag()
	{
	}
	
	
	/// <summary>
	/// Clearing in a finalizer has no effect that matters, because the object is already
	/// unreachable.
	/// </summary>
	~ShuffleBag()
	{
		m_Data.Clear();
		m_Data = null;
	}
	
	
	public void ShuffleList()
	{
		 System.Random rnd = new System.Random();  
		 for(int i = m_Data.Count - 1; i > 0; i--)  
		 {  
			  int j = rnd.Next(i + 1);  
			  int tmp = m_Data[i];  
			  m_Data[i] = m_Data[j];  
			  m_Data[j] = tmp;  
		 }  
	}


	public void Clear()
	{
		m_Data.Clear();
		m_Cursor = -1;
	}


	public bool IsEmpty()
	{
		return m_Data.Count <= 0;
	}



	public void Add(int a_Item)
	{
		Add(a_Item,1);
	}

	public void Add(int a_Item,int a_Quantity)
	{
		if(a_Quantity>0)
		{
			for(int i=0; i<a_Quantity; i++)
			{
	 	    	m_Data.Add(a_Item);
			}
		}
	}


	/// <summary>
	/// Draws without repeats by swapping each picked item past the cursor. Returns -1 when the bag
	/// is empty. When every item has been drawn, it reshuffles, resets and draws from all of them.
	/// For example, with 3 items the first call reshuffles and sets the cursor to 2.
	/// </summary>
	public int Next()
	{
	    if(IsEmpty())
	        return -1;

		//预开场的时候执行一次洗牌
		if (m_Cursor < 0)
		{
			m_Cursor = m_Data.Count - 1;
			ShuffleList();
		}

	    int idx = m_Gen.Next(m_Cursor + 1);
	    int item = m_Data[idx];

	    m_Data[idx] = m_Data[m_Cursor];//交换数据
	    m_Data[m_Cursor] = item;       //做个标记,剔除出去

	    --m_Cursor;
	    return item;
	}
	
	
	/// <summary>
	/// Like Next, but it also deletes the drawn item from the list, keeping the cursor in step with
	/// the shorter list.
	/// </summary>
	public int Remove()
	{
		if(IsEmpty())
			return -1;
		
		//预开场的时候执行一次洗牌
		if (m_Cursor < 1)
		{
			m_Cursor = m_Data.Count - 2;
			ShuffleList();
			int first = m_Data[0];
			m_Data.RemoveAt(0);
			return first;
		}
		
		int idx = m_Gen.Next(m_Cursor + 1);
		int item = m_Data[idx];
		
		m_Data[idx] = m_Data[m_Cursor];//交换数据
		m_Data[m_Cursor] = item;       //做个标记,剔除出去
		
		--m_Cursor;
		
		m_Data.Remove(item);
		
		return item;
	}


	/// <summary>
	/// Every entry is preceded by ", ", so the result begins with a separator.
	/// </summary>
	public override string ToString()
	{
		string result = string.Empty;
		for(int i=0; i<m_Data.Count; i++)
		{
	     	result = result + ", " + m_Data[i].ToString();
		}
		return result;
	}

	
}
