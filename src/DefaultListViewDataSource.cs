/*
 * Holds the shared list-view plumbing that concrete data sources specialize. SetData stores the
 * input, optionally reordered by TransformInputData. ConfigureList then builds one cell per row
 * under a parent object through ViewForIndex. ViewForIndex instantiates the prefab chosen by
 * PrefabForIndex, injects the cell, initializes it and wires its click callback. The
 * three-parameter variant also keeps a parallel list of output rows made by
 * TransformInputToOutputData, and its views are initialized from those rows.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using strange.extensions.injector.api;

namespace RalveZa
{
    /// <summary>
    /// This variant is for cells that display the input items directly, with no separate output
    /// type.
    /// </summary>
    public class DefaultListViewDataSource<TInputData, TView> : MonoBehaviour, IListViewDataSource<TInputData, TView>
        where TView : CellView<TInputData>
    {
        [Inject]
        public IInjectionBinder injectionBinder { get; set; }

        [SerializeField]
        protected GameObject defaultPrefab;

        public Action<TInputData> OnListViewClicked;

        protected List<TInputData> _data;

        protected List<TView> _viewList = new List<TView>();

        public virtual GameObject PrefabForIndex(int row)
        {
            return defaultPrefab;
        }

        public virtual TView ViewForIndex(int index, GameObject parent)
        {
            GameObject prefab = PrefabForIndex(index);
            // NGUITools.AddChild instantiates the prefab under the parent. The cell must carry a
            // TView component, and it is injected before Init so that its injected dependencies
            // are present when it initializes.
            TView view = NGUITools.AddChild(parent, prefab).GetComponent<TView>();
            injectionBinder.injector.Inject(view);

            TInputData inputdata = GetData()[index];
            view.Init(inputdata);

            OnCellSelected(view, index);
            _viewList.Add(view);
            return view;
        }

        public virtual void OnCellSelected(TView view, int index)
        {
            // The delegate captures the row index and reads the data when clicked, not when the
            // view is built. A click therefore reports whatever item sits at that index at click
            // time.
            view.OnSelectedAction = delegate ()
            {
                if (OnListViewClicked != null)
                {
                    OnListViewClicked(GetData()[index]);
                }
            };
        }

        public virtual List<TInputData> GetData()
        {
            return _data;
        }

        public virtual void SetData(List<TInputData> data)
        {
            // SetData must run before ConfigureList, because GetData returns null until it does.
            _data = TransformInputData(data);
        }

        public virtual List<TInputData> TransformInputData(List<TInputData> input)
        {
            return input;
        }

        public virtual List<TView> GetView()
        {
            return _viewList;
        }

        public virtual void ConfigureList(GameObject parent)
        {
            // Views are rebuilt in row order, so after this loop _viewList[i] is the cell for row
            // i.
            _viewList.Clear();
            for (int i = 0; i < GetData().Count; i++)
            {
                ViewForIndex(i, parent);
            }
        }
    }

    /// <summary>
    /// This variant keeps input items and display rows as two lists. Clicks report the input item
    /// and the view with its output row, both looked up by the same index.
    /// </summary>
    public class DefaultListViewDataSource<TInputData, TOutputData, TView> : MonoBehaviour, IListViewDataSource<TInputData, TOutputData, TView> where TView : CellView<TOutputData>
    {
        [Inject]
        public IInjectionBinder injectionBinder { get; set; }

        [SerializeField]
        public GameObject defaultPrefab;

        public Action<TInputData> OnCellClickedInputData;
        public Action<TView, TOutputData> OnCellClickedOutputData;

        protected List<TInputData> _data;
        protected List<TOutputData> _outputData;

        protected List<TView> _viewList = new List<TView>();

        public virtual GameObject PrefabForIndex(int row)
        {
            return defaultPrefab;
        }

        public virtual TView ViewForIndex(int index, GameObject parent)
        {
            GameObject prefab = PrefabForIndex(index);
            TView view = NGUITools.AddChild(parent, prefab).GetComponent<TView>();
            injectionBinder.injector.Inject(view);
            // Cells are initialized from the output rows, so a subclass whose output has a
            // different length from its input must map indices itself, as the battle list with its
            // extra leading row does.
            view.Init(_outputData[index]);
            OnCellSelected(view, index);
            _viewList.Add(view);
            return view;
        }

        public virtual void OnCellSelected(TView view, int index)
        {
            view.OnSelectedAction = delegate ()
            {
                if (OnCellClickedInputData != null)
                {
                    OnCellClickedInputData(GetData()[index]);
                }

                if (OnCellClickedOutputData != null)
                {
                    OnCellClickedOutputData(view, GetOutputData()[index]);
                }
            };
        }

        public virtual List<TInputData> GetData()
        {
            return _data;
        }

        public virtual List<TOutputData> GetOutputData()
        {
            return _outputData;
        }

        public virtual List<TInputData> TransformInputData(List<TInputData> input)
        {
            return input;
        }

        public virtual List<TOutputData> TransformInputToOutputData(List<TInputData> input)
        {
            // The default only works when the output type is the input type. Otherwise the as-cast
            // yields null, so subclasses with a distinct output type override this method.
            return input as List<TOutputData>;
        }

        public virtual void SetData(List<TInputData> data)
        {
            _data = TransformInputData(data);
            // The output rows are built from the already reordered input, so both lists share the
            // same order.
            _outputData = TransformInputToOutputData(_data);
        }

        /// <summary>
        /// An index of -1 appends at the end. Both lists receive their new rows at the same
        /// position so they stay index-aligned, and SetData must have run first so that _data and
        /// _outputData exist.
        /// </summary>
        public virtual void AppendData(List<TInputData> data, int index = -1)
        {
            var transformedInput = TransformInputData(data);
            index = (index == -1) ? _data.Count : index;
            _data.InsertRange(index, transformedInput);

            var transformedOutputData = TransformInputToOutputData(transformedInput);
            index = (index == -1) ? _data.Count : index;
            _outputData.InsertRange(index, transformedOutputData);
        }

        public virtual List<TView> GetView()
        {
            return _viewList;
        }

        public virtual void ConfigureList(GameObject parent)
        {
            _viewList.Clear();
            for (int i = 0; i < GetOutputData().Count; i++)
            {
                ViewForIndex(i, parent);
            }
        }
    }
}
