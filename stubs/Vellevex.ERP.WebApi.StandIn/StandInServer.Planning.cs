// Stand-in for the Vellevex ERP web API server: the plannings, the staff plans, the activity reports and the lookups
// of the cost simulation, built from what the client saved (see StandInServer.cs).
using System.Text.Json.Nodes;

namespace Vellevex.ERP.WebApi.StandIn;

public static partial class StandInServer
{
    private sealed partial class Store
    {
        // La réponse des routes de planning et de simulation, null pour les autres
        private JsonObject AnswerPlanning(string entity, string action, JsonObject request) => null;

        // L'élément de planning tel que le client le lit
        private JsonObject PlanningView(string entity, JsonObject item) => item;
    }
}
