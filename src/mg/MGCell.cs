/*
 * Int-valued grid cell with an optional pending value; Transfrom copies it into value and clears
 * it, and IsDeleted and IsValid test it through logic, which is read only when a pending value
 * exists.
 */
using ralvoria.grid;

namespace mg {
    public class MGCell : Cell<int>, IMGCell {
        public MGCell() {
            
        }

        public IMGLogic logic {get;set;}
        public int? transfrom { get; set;}

        public void Transfrom() {

            if (transfrom != null) {
                value = transfrom.Value;
                transfrom = null;
            }
        }

        public bool IsDeleted() => transfrom != null && logic.IsEmpty(transfrom.Value);

        public bool IsValid() => transfrom != null && logic.IsNil(transfrom.Value);
    }
}
