/*
 * Hands out increasing ints from a counter shared by all instances; the first id is 1, and after
 * int.MaxValue the next id is int.MinValue + 1.
 */
namespace Services.ResourcesStorageService {
    public class IdGenerator {
        private static int _counter;

        public int GetId() {
            if (_counter == int.MaxValue) {
                _counter = int.MinValue;
            }
            _counter++;
            return _counter;
        }
    }
}
