/*
 * Builds a random display name for a bot by joining one word from the prefix list and one from the
 * name list with a single space. GenerateName is the only public entry point. It draws the two
 * indices independently, so any pairing can come out and the same name can repeat across calls.
 * The generator is held per thread and created lazily, so callers on different threads never share
 * Random state.
 */
using System;
using Talvitec.Jas.Shared.Utils;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Simulation
{
    public class BotNameGenerator
    {
        /// <summary>
        /// ThreadStatic gives every thread its own slot, which starts as null. The field has no
        /// initializer because a ThreadStatic initializer would run only for the first thread that
        /// touched the class; GetRandomNumberGenerator fills the slot on demand instead.
        /// </summary>
        [ThreadStatic] private          static  Random _random;

        /// <summary>
        /// The first word of each name. Entries are copied verbatim, so the lowercase ones such as
        /// "objective" and "upbeat" also come out lowercase in the result. Entries can be added or
        /// removed freely because the index is always bounded by Length.
        /// </summary>
        static string[] _prefix =
        {
            "Admiring", "Adoring", "Affectionate", "Agitated", "Amazing", "Angry", "Awesome", "Beautiful", "Blissful", "Bold", "Boring", "Brave", "Busy",
            "Charming", "Clever", "Compassionate", "Competent", "Condescending", "Confident", "Cool", "Cranky", "Crazy", "Dazzling", "Determined", "Distracted",
            "Dreamy", "Eager", "Ecstatic", "Elastic", "Elated", "Elegant", "Eloquent", "Epic", "Exciting", "Fervent", "Festive", "Flamboyant", "Focused",
            "Friendly", "Frosty", "Funny", "Gallant", "Gifted", "Goofy", "Gracious", "Great", "Happy", "Hardcore", "Heuristic", "Hopeful", "Hungry", "Infallible",
            "Inspiring", "Intelligent", "Interesting", "Jolly", "Jovial", "Keen", "Kind", "Laughing", "Loving", "Lucid", "Magical", "Modest", "Musing",
            "Mystifying", "Naughty", "Nervous", "Nice", "Nifty", "Nostalgic", "objective", "optimistic", "Peaceful", "Pedantic", "Pensive", "Practical",
            "Priceless", "Quirky", "Quizzical", "Recursing", "Relaxed", "Reverent", "Romantic", "Sad", "Serene", "Sharp", "Silly", "Sleepy", "Stoic", "Strange",
            "Stupefied", "Suspicious", "Sweet", "Tender", "Thirsty", "Trusting", "unruffled", "upbeat", "Vibrant", "Vigilant", "Vigorous", "Wizardly",
            "Wonderful", "Xenodochial", "Youthful", "Zealous", "Zen"
        };

        /// <summary>
        /// The second word of each name. As with the prefixes, the pool size is read at call time,
        /// so editing this list needs no other change.
        /// </summary>
        static string[] _names =
        {
            "Agnesi", "Albattani", "Allen", "Almeida", "Antonelli", "Archimedes", "Ardinghelli", "Aryabhata", "Austin", "Babbage", "Banach", "Banzai", "Bardeen",
            "Bartik", "Bassi", "Beaver", "Bell", "Benz", "Bhabha", "Bhaskara", "Black", "Blackburn", "Blackwell", "Bohr", "Booth", "Borg", "Bose", "Bouman", "Boyd",
            "Brahmagupta", "Brattain", "Brown", "Buck", "Burnell", "Cannon", "Carson", "Cartwright", "Carver", "Cerf", "Chandrasekhar", "Chaplygin", "Chatelet",
            "Chatterjee", "Chaum", "Chebyshev", "Clarke", "Cohen", "Colden", "Cori", "Cray", "Curie", "Curran", "Darwin", "Davinci", "Dewdney", "Dhawan", "Diffie",
            "Dijkstra", "Dirac", "Driscoll", "Dubinsky", "Easley", "Edison", "Einstein", "Elbakyan", "Elgamal", "Elion", "Ellis", "Engelbart", "Euclid", "Euler",
            "Faraday", "Feistel", "Fermat", "Fermi", "Feynman", "Franklin", "Gagarin", "Galileo", "Galois", "Ganguly", "Gates", "Gauss", "Germain", "Goldberg",
            "Goldstine", "Goldwasser", "Golick", "Goodall", "Gould", "Greider", "Grothendieck", "Haibt", "Hamilton", "Haslett", "Hawking", "Heisenberg",
            "Hellman", "Hermann", "Herschel", "Hertz", "Heyrovsky", "Hodgkin", "Hofstadter", "Hoover", "Hopper", "Hugle", "Hypatia", "Ishizaka", "Jackson",
            "Jang", "Jemison", "Jennings", "Jepsen", "Johnson", "Joliot", "Jones", "Kalam", "Kapitsa", "Kare", "Keldysh", "Keller", "Kepler", "Khayyam",
            "Khorana", "Kilby", "Kirch", "Knuth", "Kowalevski", "Lalande", "Lamarr", "Lamport", "Leakey", "Leavitt", "Lederberg", "Lehmann", "Lewin",
            "Lichterman", "Liskov", "Lovelace", "Lumiere", "Mahavira", "Margulis", "Matsumoto", "Maxwell", "Mayer", "Mccarthy", "Mcclintock", "Mclaren",
            "Mclean", "Mcnulty", "Meitner", "Mendel", "Mendeleev", "Meninsky", "Merkle", "Mestorf", "Mirzakhani", "Montalcini", "Moore", "Morse", "Moser",
            "Murdock", "Napier", "Nash", "Neumann", "Newton", "Nightingale", "Nobel", "Noether", "Northcutt", "Noyce", "Panini", "Pare", "Pascal", "Pasteur",
            "Payne", "Perlman", "Pike", "Poincare", "Poitras", "Proskuriakova", "Ptolemy", "Raman", "Ramanujan", "Rhodes", "Ride", "Ritchie", "Robinson",
            "Roentgen", "Rosalind", "Rubin", "Saha", "Sammet", "Sanderson", "Satoshi", "Shamir", "Shannon", "Shaw", "Shirley", "Shockley", "Shtern", "Sinoussi",
            "Snyder", "Solomon", "Spence", "Stonebraker", "Sutherland", "Swanson", "Swartz", "Swirles", "Taussig", "Tesla", "Tharp", "Thompson", "Torvalds",
            "Tu", "Turing", "Varahamihira", "Vaughan", "Villani", "Visvesvaraya", "Volhard", "Wescoff", "Wilbur", "Wiles", "Williams", "Williamson", "Wilson",
            "Wing", "Wozniak", "Wright", "Wu", "Yalow", "Yonath", "Zhukovsky"
        };

        /// <summary>
        /// Random.Next(n) returns a value in 0..n-1, so both lookups stay in range for any
        /// non-empty array. For example, indices 0 and 0 give "Admiring Agnesi". Both draws use the
        /// same per-thread generator, one after the other.
        /// </summary>
        public static string GenerateName()
        {
            var random = GetRandomNumberGenerator();
            return $"{_prefix[random.Next(_prefix.Length)]} {_names[random.Next(_names.Length)]}";
        }

        private static Random GetRandomNumberGenerator()
        {
            // The first call on a thread creates the generator. Every later call on that thread
            // reuses it, so the sequence continues rather than being reseeded on each call.
            return _random ??= new Random();
        }
    }
}
