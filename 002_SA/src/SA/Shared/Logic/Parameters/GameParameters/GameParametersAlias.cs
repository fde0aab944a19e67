// The files name the parameter types as GameParameters.X under `using SA.Shared.Logic.Parameters;`,
// which a using directive does not give them (it imports types, not nested namespaces). This alias
// gives every file of the shared part that short name.
global using GameParameters = SA.Shared.Logic.Parameters.GameParameters;
