// The inspector values that several scenes share: 3 collections of 30 cars with names, descriptions,
// store product ids and prices, rarity amounts (12 common, 9 rare, 6 epic, 3 legendary: 30 in all) and
// each car's driving stats.
using System.Linq;

public static class CarData
{
    public const int Common = 12, Rare = 9, Epic = 6, Legendary = 3;
    static readonly string[] collectionName = { "City", "Desert", "Country" };

    public static string Name(int collection, int car)
    {
        switch (collection * 100 + car)
        {
            case 0: return "Santa";
            case 12: return "Noir";
            case 23: return "Bus";
            case 110: return "Quad";
            case 127: return "DeLorean";
            case 128: return "Rocket Launcher";
            case 227: return "Oil Truck";
            case 228: return "Boom Bus";
        }
        return collectionName[collection] + " " + (car + 1);
    }

    public static string Rarity(int car) =>
        car < Common ? "common" : car < Common + Rare ? "rare" : car < Common + Rare + Epic ? "epic" : "legendary";

    public static string[] Names(int collection) => Enumerable.Range(0, 30).Select(i => Name(collection, i)).ToArray();
    public static string[] Descriptions(int collection) => Enumerable.Range(0, 30).Select(i => "a " + Rarity(i) + " ride").ToArray();
    public static string[] ProductIds(int collection) => Enumerable.Range(0, 30).Select(i => "com.example.smashyroad.c" + collection + "car" + i).ToArray();
    public static string[] Prices() => Enumerable.Range(0, 30).Select(i => i < 27 ? "1.99" : "4.99").ToArray();

    // driving stats per car: throttle (x45 top speed, x12500 drive force), health, engine pitch, handling
    public static float[] MotorPower(int collection) => Enumerable.Range(0, 30).Select(i => 0.5f + 0.01f * i + 0.02f * collection).ToArray();
    public static int[] Health(int collection) => Enumerable.Range(0, 30).Select(i => 60 + 2 * i).ToArray();
    public static float[] EngineSound(int collection) => Enumerable.Range(0, 30).Select(i => 1.5f + 0.02f * i).ToArray();
    public static float[] HandlingBias(int collection) => Enumerable.Range(0, 30).Select(i => 0.5f).ToArray();
}
