/*
 * Data the map node states share; PveMapNodeMediator fills view and clickedSignal.
 */
using strange.extensions.signal.api;
using strange.extensions.signal.impl;

namespace RalveZa
{
  public class PveMapNodeBlackboard
  {
    public PveMapNodeView view;
    public InputClickSignal clickedSignal;

    public bool isComplete;
    public string nodeId;
  }
}
