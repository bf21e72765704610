/*
 * Declares data sources for list views: a base with prefab choice and list setup, and generic
 * forms binding data lists to cell views.
 */
using UnityEngine;
using System.Collections.Generic;

namespace RalveZa 
{
	public interface IListViewDataSource {
		GameObject PrefabForIndex(int index);
		void ConfigureList(GameObject parent);
	}

	/// <summary>
	/// The cell views in this form display the input data type directly.
	/// </summary>
	public interface IListViewDataSource<TInputData, TView> : IListViewDataSource
		where TView: CellView<TInputData>
	{		
		List<TInputData> GetData();
        void SetData(List<TInputData> data);
		TView ViewForIndex(int index, GameObject parent);
        List<TView> GetView();
	}

	/// <summary>
	/// This form keeps the input data separate from the output data its cell views display.
	/// </summary>
	public interface IListViewDataSource<TInputData, TOutputData, TView> : IListViewDataSource
		where TView : CellView<TOutputData>
	{
		List<TInputData> GetData();
		List<TOutputData> GetOutputData();
		void SetData(List<TInputData> data);
		TView ViewForIndex(int index, GameObject parent);
		List<TView> GetView();
	}
}
