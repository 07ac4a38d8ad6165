/*
 * Quest demand progress: a demand id and its current number.
 */
namespace Beast.Data
{
    public class DataQuestDemand
    {
        public int taskDemandId;
        public int curNumber;
    }
}
