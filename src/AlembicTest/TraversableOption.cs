/*
 * A node in a four-way linked grid of title menu options. A new node points to itself on every
 * side, so every move stays put until neighbours are assigned.
 */
namespace AlembicTest {
    internal class TraversableOption {
        public TitleOption option;
        public TraversableOption right;
        public TraversableOption left;
        public TraversableOption up;
        public TraversableOption down;
        public TraversableOption(TitleOption option) {
            this.option = option;
            this.right = this;
            this.left = this;
            this.up = this;
            this.down = this;
        }
    }
}
