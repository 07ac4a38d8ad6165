/*
 * Routes analytics events to FirebaseService by the type field of their DataFirebase payload;
 * types other than tutorial, purchasing and level are ignored.
 */
using Beast.Common;
using Beast.MVC;
using Firebase.Analytics;
public class DataFirebase
{
    public string type; //loại track ::: tutorial,purchasing, level
    public int id;
    public string name;
    public int amount;
    public float value;
}


public class FirebaseCmd : Command
{
    [Inject]
    public FirebaseService firebase { get; set; }
    public FirebaseCmd()
    {
    }

    public override void Execute()
    {
        // Data that is not a DataFirebase becomes null here and then throws on data.type.
        var data = evt.data as DataFirebase;

        switch (data.type)
        {
            case "tutorial":
                firebase.TrackeToturial(data.name);

                break;
            case "purchasing":
                firebase.TrackPurchasing(data.name);
                break;
            case "level":
                // Only level passes amount; id and value are not read by this command.
                firebase.TrackLevel(data.name, data.amount);
                break;

        }
    }
}
