-- Account path tree read by DAL_GENERAL.get_id.
DROP TABLE IF EXISTS tree_acc;
CREATE TABLE tree_acc (
  s_id INT NOT NULL,
  p_id INT NOT NULL DEFAULT 0,
  acc_name VARCHAR(200)
);
