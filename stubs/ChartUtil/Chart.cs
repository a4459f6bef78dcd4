// Stand-in for the chart asset (namespace ChartUtil): ChartData holds categories and series,
// Chart.UpdateChart rebuilds Content/DataRect with one child per shown point (each with a "Point"
// child) and a label last, and prints the values as its drawing. It is not the asset.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace ChartUtil
{
    public class Data
    {
        public float value;
        public bool show = true;
        public Data(float value) { this.value = value; }
    }

    public class Series
    {
        public string name = "";
        public List<Data> data = new List<Data>();
    }

    public class ChartData : MonoBehaviour
    {
        public List<string> categories;
        public List<Series> series;
    }

    public class Chart : MonoBehaviour
    {
        public void UpdateChart()
        {
            ChartData chartData = GetComponent<ChartData>();
            Transform old = transform.Find("Content");
            if (old != null)
            {
                old.gameObject.SetActive(false);
                old.SetParent(null);
                Destroy(old.gameObject);
            }
            GameObject content = new GameObject("Content", transform);
            GameObject dataRect = new GameObject("DataRect", content.transform);
            new GameObject("Grid", content.transform);
            foreach (Series s in chartData.series)
            {
                foreach (Data d in s.data.Where(d => d.show))
                {
                    GameObject bar = new GameObject(s.name, dataRect.transform);
                    new GameObject("Point", bar.transform);
                }
            }
            new GameObject("Label", dataRect.transform);
            foreach (Series s in chartData.series)
                Debug.Log("Chart " + name + " [" + s.name + "]: " + string.Join(" ", s.data.Select((d, i) =>
                    (i < chartData.categories.Count ? chartData.categories[i] + "=" : "") + (d.show ? d.value.ToString("0.0") : "-"))));
        }
    }
}
