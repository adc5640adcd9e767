/*
 * Lazily created single instance that keeps a running count per check item, keyed by the joined
 * type and item id. Keys are seeded once, on first access, from the check-item configuration.
 * GetTypeItemIdDic excludes TypeClass 1, so items of that class never get a key.
 */
using System.Collections.Generic;
using System.Linq;

namespace Belrovik.UI.Utils
{
    public class CheckResultCounter
    {
        private Dictionary<string, int> m_dicResult = new Dictionary<string, int>();//<TypeID+":"+ItemID,ResultCount>

        private static CheckResultCounter instance;

        private CheckResultCounter(){
            InitData();
        }

        public static CheckResultCounter ResultCounterInstance
        {
            get
            {
                // If InitData throws, instance stays null and the next access retries the load.
                if (instance == null)
                {
                    instance = new CheckResultCounter();
                }
                return instance;
            }
        }

        private void InitData()
        {
            string strChkItemFileName = WelviVio.LIB.Product.DataLocation + "\\" + ConfigFileNameManager.m_strChkItemConfigName;
            CheckItemReader xmlReader = new CheckItemReader(strChkItemFileName);
            xmlReader.Load();
            Dictionary<string, List<string>> dicTypeItemIDStr = xmlReader.GetTypeItemIdDic(); //<TypeID,SubList<ItemID>>
            foreach (KeyValuePair<string,List<string>> pair in dicTypeItemIDStr)
            {
                string strTypeID = pair.Key;
                foreach (string strItemID in pair.Value)
                {
                    string strSubID = StringJoinUntil.GetSubJoinString(strTypeID, strItemID);
                    if (!m_dicResult.ContainsKey(strSubID))
                    { 
                        m_dicResult.Add(strSubID,0);
                    }
                }
            }
        }


        /// <summary>
        /// Adds nResult to a known key's count and returns the new total: with 3 stored and nResult
        /// 2, it stores and returns 5. An unknown key is not added, and nResult comes back
        /// unchanged.
        /// </summary>
        public int GetCountCheckResult(string strTypeItemId,int nResult)
        {
            int nRestlt = nResult;
            if (m_dicResult.ContainsKey(strTypeItemId))
            {
                nRestlt = m_dicResult[strTypeItemId] += nResult;
            }
            return nRestlt;
        }

        /// <summary>
        /// Resets each count to zero and keeps every key. Looking up by position with ElementAt
        /// means each assignment happens outside any open enumeration.
        /// </summary>
        public void ClearAllResult()
        {
            int nCount = m_dicResult.Count;
            for (int i = 0; i < nCount; i++)
            {
                string strTypeItemId = m_dicResult.ElementAt(i).Key;
                m_dicResult[strTypeItemId] = 0;
            }
        }

    }
}
