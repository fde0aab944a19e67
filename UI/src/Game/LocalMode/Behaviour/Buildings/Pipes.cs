/*
 * Ten pipe identifiers; Pipe1 has the value 0, so PipeN equals N minus 1.
 */
namespace Game.LocalMode.Behaviour.Buildings
{
    public enum Pipes
    {
        Pipe1,
        Pipe2,
        Pipe3,
        Pipe4,
        Pipe5,
        Pipe6,
        Pipe7,
        Pipe8,
        Pipe9,
        Pipe10,
    }
}
