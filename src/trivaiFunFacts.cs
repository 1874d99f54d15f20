/*
 * Keeps a fixed list of trivia facts and picks one to show. Start fills the list in order through
 * setFacts and addFact, then calls supplyFact to put one fact in currentFact for other code to
 * read. triviaIndex does two jobs: it counts the filled entries and gives the next free entry.
 * supplyFact relies on that count to pick only filled entries.
 */
using UnityEngine;
using TMPro;

public class trivaiFunFacts : MonoBehaviour
{
    /// <summary>
    /// Holds the text most recently chosen by supplyFact, or "No facts available." when no fact has
    /// been added.
    /// </summary>
    public string currentFact;
    public triviaFact[] triviaFacts;
    /// <summary>
    /// Counts the facts stored so far, so entries from 0 to triviaIndex - 1 hold facts and the rest
    /// are default structs with a null fact.
    /// </summary>
    public int triviaIndex;

    void Start()
    {
        // The array has room for 100 entries, so at most 100 facts can be added before addFact
        // would write past its end.
        triviaFacts = new triviaFact[100];
        triviaIndex = 0;
        // setFacts must run before supplyFact, because with triviaIndex still 0 supplyFact only
        // sets the "No facts available." message.
        setFacts();
        supplyFact();
    }

    void FixedUpdate()
    {
        
    }

    /// <summary>
    /// Adds 25 facts in the order listed, filling entries 0 through 24 and leaving triviaIndex at
    /// 25.
    /// </summary>
    private void setFacts()
    {
        addFact("Did you know that chicken poop can be used as an energy source? Chicken poop releases methane gas, which some poultry farms use for their methane gas generators! This allows them to be more self sufficient.");
        addFact("Hey, did you know that chicken poop can be used as fertilizer? It is filled with plenty of nitrogen, phosphorus, and potassium, making it very nutrient dense! But be careful when using it, it is quite stinky!");
        addFact("Chickens have rapid heart rates. A chicken’s heart beats between 280 and 315 times per minute. Their high metabolism supports their active lifestyle.");
        addFact("Did you know  that a chicken's comb and wattle (the flesh on top of their head and the under their beak) helps them regulate their temperature? This is important because they cannot sweat.");
        addFact("Chickens can get stressed! Many things can make them stressed, such as extreme temperatures, predators, overcrowding, dirty coops, lack of food and water, and more. This is important because stress will supress their immune system, lowering egg production and making them more vulnerable to disease.");
        addFact("Did you know that there are different breeds of chickens? Some are better for producing eggs, and some are better for slaughtering for meat.");
        addFact("Eggs have different shell colors depending on the breed of chickens that lay them! The common White Leghorns produce white eggs, the Rhode Island Reds and our native Darags lay brown eggs, and Marans lay dark chocolate brown eggs.");
        addFact("Unlike humans who use water to shower, chickens use dust! They coat their feathers to remove parasites and oils, maintaining their healthy skin and feathers.");
        addFact("Chickens have lightweight bone. Unlike humans who have dense bones, chicken bones have a lot of air, making them lighter and more agile. This allows them to escape predators and threats.");
        addFact("Did you know a chicken's beak isn't just for pecking? They use it for tasting and detecting textures as well. They also use it to investigate objects!");
        addFact("Chickens have their own social structures called \"Pecking Orders\"! This occurs naturally and they even have a social hierarchu that determine's the whole flock's day-to-day operations.");
        addFact("Biosecurity is a farm's first line of defense! Installing footbaths at the entrance of chicken houses prevents workers from tracking deadly pathogens and diseases inside on their shoes.");
        addFact("Chickens don't have teeth! Instead, they need to swallow small pebbles or grit. This grit sits in a specialized, muscular part of their stomach called the gizzard, which grinds down hard grains and seeds so they can digest them.");
        addFact("\"All-In, All-Out\" is a gold-standard farming strategy. It means a farmer brings in a single batch of same-aged chicks, raises them, harvests them together, and completely empties and disinfects the facility before the next batch arrives. This completely breaks the disease cycle.");
        addFact("Brooding is the most critical stage of a chicken's life. Newly hatched chicks cannot regulate their own body temperature for the first few weeks. Farmers must use heat lamps to keep the \"brooder\" area at a cozy 35°C (95°F), gradually lowering it as the chicks grow feathers.");
        addFact("Excess moisture in poultry manure creates a prime breeding ground for harmful flies and pests. Farmers must dry or remove manure at least twice a week to break the fly's egg-to-adult breeding cycle. Keeping manure moisture below 30% practically eliminates fly breeding.");
        addFact("Pathogens are incredibly easy to transport mechanically between farms via vehicle tires and heavy machinery. If a farmer shares a tractor, decaking machine, or windrowing tiller with a neighbor, the equipment must be entirely pressure-washed and chemically sanitized before it crosses the farm's security threshold.");
        addFact("Did you know that chickens can be half awake half asleep? They possess a trait called \"unihemispheric slow-wave sleep\" where they can let half of their brain rest but keep half of their brain awake at the same time. This is useful for remaining alert and scanning their surroundings for any threats.");
        addFact("Calcium is extremely important to a chicken's diet! This is because they pull calcium from their own bones to make eggshells, so be sure to include high calcium sources in their diets, like ground oyster shells!");
        addFact("Did you know that chickens cannot taste sweet things? While their body still benefits from sugar, they do not have a preference for it. This prevents them from being baited with sweet treats!");
        addFact("Did you know that there are different types of chickens in poultry farming? There are the Layers, the Broilers, Growers and Dressing. These types are often determined by their breed as that is what determines what they are best suited for.");
        addFact("Layers are the type of chickens whose job is laying eggs. There are breeds that are best suited for this role, such as the White Leghorns who produce the commercially known white eggs.");
        addFact("Broilers are the type of chickens whose job is to provide meat. They are optimized to grow as fast as possible and reach the desired weight of around 1.6 kilograms and be slaughtered for their meat.");
        addFact("Dressing are the type of chickens that we buy at markets and groceries. They have been slaughtered, defeathered, bled, and had their organs removed. They are ready to cook and is what the everyday person sees often.");
        addFact("Growers are the chickens who have not reached adulthood yet. They do not have a specific role yet, and their job will be determined by their breed. A White Leghorn Grower would grow up to be a Layer chicken, and a Cornish Cross would grow up to be a Broiler chicken.");
    }

    /// <summary>
    /// A negative argument, the default -1, picks a random fact, and a value of 0 or more picks
    /// that entry directly. A chosen index must be below triviaIndex, because higher entries have a
    /// null fact.
    /// </summary>
    public void supplyFact(int i=-1)
    {
        if (triviaIndex == 0)
        {
            // no facts at all.
            currentFact = "No facts available.";
            return;
        }
        int index = i;
        if (i <= -1)
        {
            // The integer overload of Random.Range excludes its upper bound, so with 25 facts this
            // returns 0 to 24 and never lands on an unfilled entry.
            index = Random.Range(0, triviaIndex);
        }
        // updates current fact
        currentFact = triviaFacts[index].fact;
    }

    /// <summary>
    /// Stores the fact at the current count and then increments it, so facts keep the order in
    /// which they were added.
    /// </summary>
    private void addFact(string fact)
    {
        triviaFacts[triviaIndex] = new triviaFact(fact);
        triviaIndex++;
    }

    /// <summary>
    /// Wraps one fact string; array entries that were never filled keep this struct's default,
    /// whose fact is null.
    /// </summary>
    public struct triviaFact
    {
        public string fact;

        public triviaFact(string fact)
        {
            this.fact = fact;
        }
    }
}
