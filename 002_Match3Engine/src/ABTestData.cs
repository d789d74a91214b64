/*
 * Saved A/B test group id, the level payments are matched against, and the variant.
 */
using System;
using Match3Engine;

[Serializable]
public class ABTestData : BaseData
{
    public string groupId;
    public int level;
    public int variant;
}
