/*
 * Orders a sequence can run in: ascending, descending or ping-pong.
 */
namespace JalleTra.Sequence
{
    public enum SequenceType
    {
        Ascending,
        Descending,
        PingPong
    }
}
