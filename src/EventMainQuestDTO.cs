    /// <summary>
    /// One main quest, drawn as a day button. Its status string is matched against the four STATUS
    /// constants, and it carries its subquest references and an unlock date.
    /// </summary>
    public class EventMainQuestDTO
    {
        public const string STATUS_ACTUAL = "actual";
        public const string STATUS_FAILED = "failed";
        public const string STATUS_LOCKED = "locked";
        public const string STATUS_COMPLETED = "completed";

        public string id;
        public string label;
        public int bonusForCompletion;
        public string status;
        public EventSubquestReferenceDTO[] subquests;
        public string availableFrom;
    }
