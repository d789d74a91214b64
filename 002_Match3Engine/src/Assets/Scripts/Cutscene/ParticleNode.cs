/*
 * Serializable base for particle action nodes; it adds nothing to ActionNode.
 */
using System;

namespace Assets.Scripts.Cutscene
{
  [Serializable]
  public class ParticleNode : ActionNode
  {
  }
}
