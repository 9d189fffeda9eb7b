// Stand-in for the Boomlagoon JSON library: the game only names the type.
namespace Boomlagoon.JSON
{
    public class JSONObject
    {
    }
}
