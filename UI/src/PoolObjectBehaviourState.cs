/// <summary>
/// Two states for a pooled object, Used or Released; Used is 0.
/// </summary>
public enum PoolObjectBehaviourState { Used, Released }
