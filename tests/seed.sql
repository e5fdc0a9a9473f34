INSERT INTO MsgMaster VALUES ('EQ', 'M1', 'a'), ('FO', 'M2', 'b'), ('CUR', 'M3', 'c');
INSERT INTO EDISSettings VALUES ('', 'http://127.0.0.1:8080/EDISFailure.aspx');
INSERT INTO EDISRequest VALUES (1, 'PENDING'), (2, 'DONE');
INSERT INTO PledgeRequest VALUES (1, 'PENDING'), (2, 'DONE');
