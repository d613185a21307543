/*
 * Fills price labels for store products. Each label's GameObject name is used as the product ID,
 * and once the purchaser's store controller exists, the label text is set to that product's
 * localized price. The pairs are kept in the Keys and Values arrays as well as in the dictionary,
 * and Start rebuilds the dictionary from the arrays.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class IapCostTextManager : MonoBehaviour
{
    public Dictionary<string, Text> CostTextDict = new Dictionary<string, Text>();

    public string[] Keys;
    public Text[] Values;

    public void SetCostTextTargets(GameObject[] objs)
    {
        CostTextDict.Clear();
        Keys = new string[objs.Length];
        Values = new Text[objs.Length];
        for (int i = 0; i < objs.Length; i++)
        {
            var row = objs[i];
            var key = row.name;
            var value = row.GetComponent<Text>();
            // Add throws if two objects share a name, which leaves the arrays partly filled.
            CostTextDict.Add(key, value);
            Keys[i] = key;
            Values[i] = value;
        }
    }
    
    void Start()
    {
        SetDict();
        StartCoroutine(Cor_CostNameAssign());
    }

    void SetDict()
    {
        CostTextDict.Clear();
        // Values must be at least as long as Keys, since both are read with the same index.
        for(int i = 0; i < Keys.Length; i++)
        {
            CostTextDict.Add(Keys[i], Values[i]);
        }
    }

    IEnumerator Cor_CostNameAssign()
    {
        // Checks every frame until the store controller has been set.
        yield return new WaitUntil(() => GameManager.instance.purchaser.m_StoreController != null);

        foreach (KeyValuePair<string, Text> row in CostTextDict)
        {
            string productID = row.Key;
            var priceString = GameManager.instance.purchaser.m_StoreController.products.WithID(productID).metadata.localizedPriceString;

            // A null price leaves the label's existing text unchanged.
            if(priceString != null)
            {
                row.Value.text = priceString;
            }            
        }
    }
}
